/*
 * Defines two Syncfusion SfDataGrid style classes that override the colors the grid uses when
 * drawing headers and rows. Both give headers the same background and differ only in header text
 * color, and StyleGridData also sets record text color.
 */
using static GalraVo.Configurations.AppConstants;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Forms;

namespace GalraVo.StyleGridData
{
    /// <summary>
    /// Header text takes the app's green from ColorConstants, and record text is black.
    /// </summary>
    public class StyleGridData : DataGridStyle
    {
        public StyleGridData() { }
        public override Color GetHeaderBackgroundColor()
        {
            return Color.FromHex("#e5e5e5");
        }
        public override Color GetHeaderForegroundColor()
        {
            return ColorConstants.ColorFENNEVOGreen;
        }
        public override Color GetRecordForegroundColor()
        {
            return Color.Black;
        }
    }
    /// <summary>
    /// Record text color is not overridden here, so rows keep the DataGridStyle default.
    /// </summary>
    public class StyleGridDataModify : DataGridStyle
    {
        public StyleGridDataModify() { }
        public override Color GetHeaderBackgroundColor()
        {
            return Color.FromHex("#e5e5e5");
        }
        public override Color GetHeaderForegroundColor()
        {
            return ColorConstants.ColorBlack;
        }
    }
}
