/*
 * Nested data grid style that draws only horizontal grid lines.
 */
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info.Index
{
    public partial class IndexDetailPage : ContentPage
    {
        public class GridStyle : DataGridStyle
        {
            /// <summary>
            /// Other style settings keep their DataGridStyle defaults.
            /// </summary>
            public override GridLinesVisibility GetGridLinesVisibility() => GridLinesVisibility.Horizontal;
        }
    }
}
