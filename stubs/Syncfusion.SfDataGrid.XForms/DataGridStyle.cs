// Stands in for Syncfusion.SfDataGrid.XForms.DataGridStyle: the colours a grid gives its header and rows, which the app's styles override.
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public enum GridLinesVisibility
    {
        Horizontal
    }

    public class DataGridStyle
    {
        public virtual Color GetHeaderBackgroundColor() => Color.Default;

        public virtual Color GetHeaderForegroundColor() => Color.Default;

        public virtual Color GetRecordForegroundColor() => Color.Default;

        // Grid lines are not drawn.
        public virtual GridLinesVisibility GetGridLinesVisibility() => GridLinesVisibility.Horizontal;
    }
}
