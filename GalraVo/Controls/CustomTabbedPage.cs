/*
 * Extends TabbedPage with a bindable bool, IsHidden, which defaults to false.
 */
using static GalraVo.Configurations.AppConstants;
using GalraVo.Controls;
using GalraVo.Views;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo.Controls
{
    public class CustomTabbedPage : TabbedPage
    {
        #region bindable properties

        /// <summary>
        /// TwoWay by default, so a binding also pushes changes made on the page back to its source.
        /// </summary>
        public static readonly BindableProperty IsHiddenProperty =
            BindableProperty.Create("IsHidden", typeof(bool), typeof(CustomTabbedPage), false, BindingMode.TwoWay);

        #endregion bindable properties

        #region getters and setters

        /// <summary>
        /// CLR wrapper over IsHiddenProperty.
        /// </summary>
        public bool IsHidden
        {
            get { return (bool)GetValue(IsHiddenProperty); }
            set { SetValue(IsHiddenProperty, value); }
        }
       
        #endregion

    }

}
