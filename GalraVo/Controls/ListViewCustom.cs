/*
 * A ListView that, while each cell is set up, collects parts of the cell's view into two public
 * lists: the StackLayout at child 1 and the Grid at child 0 of an AbsoluteLayout.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Syncfusion.Data.Extensions;
using Xamarin.Forms;

namespace GalraVo.Controls
{
    public class ListViewCustom : ListView
    {
        #region bindable properties

        public List<StackLayout> HeaderRowItems { get; set; } = new List<StackLayout>();

        public List<Grid> ItemRows { get; set; } = new List<Grid>();

        #endregion bindable properties

        #region constructor

        public ListViewCustom()
        {
        }

        public ListViewCustom(ListViewCachingStrategy strategy)
            : base(strategy)  
        {
        }

        #endregion

        #region base overriders methods
        protected override void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Nothing here removes entries, so both lists grow with each cell setup. A cell whose view
        /// is an AbsoluteLayout needs at least two children, since Children[1] is read before any
        /// type check.
        /// </summary>
        protected override void SetupContent(Cell content, int index)
        {          
            var viewCell = content as ViewCell;
            if(viewCell != null)
            {
                var absoluteLayout = viewCell.View as AbsoluteLayout;
                // A view that is not an AbsoluteLayout gives null here and adds nothing.
                var headerItems = absoluteLayout?.Children[1] as StackLayout;
                if(headerItems != null)
                {
                    HeaderRowItems.Add(headerItems);
                }

                var itemRow = absoluteLayout?.Children[0] as Grid;
                if(itemRow != null)
                {
                    ItemRows.Add(itemRow);
                }
            }

            base.SetupContent(content, index);
        }
        #endregion
    }
}
