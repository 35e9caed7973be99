// Stands in for Syncfusion.SfCalendar.XForms.MonthViewSettings and MonthLabelSettings: how the month view would be drawn; nothing is.
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum DateTextAlignment
    {
        Corner
    }

    public enum SelectionShape
    {
        Circle
    }

    public class MonthViewSettings
    {
        public Color WeekEndTextColor { get; set; } = Color.Default;
        public DateTextAlignment DateTextAlignment { get; set; }
        public Color CurrentMonthBackgroundColor { get; set; } = Color.Default;
        public Color CurrentMonthTextColor { get; set; } = Color.Default;
        public Color DateSelectionColor { get; set; } = Color.Default;
        public SelectionShape SelectionShape { get; set; }
        public Color TodayTextColor { get; set; } = Color.Default;
        public Color SelectedDayTextColor { get; set; } = Color.Default;
        public Color PreviousMonthTextColor { get; set; } = Color.Default;
        public Color TodaySelectionBackgroundColor { get; set; } = Color.Default;
        public string DayCellFontFamily { get; set; }
        public string DayHeaderFontFamily { get; set; }
        public MonthLabelSettings MonthLabelSettings { get; set; } = new MonthLabelSettings();
    }

    public class MonthLabelSettings
    {
        public string DateFormat { get; set; }
        public string DayFormat { get; set; }
        public double DayLabelSize { get; set; }
        public double DateLabelSize { get; set; }
    }
}
