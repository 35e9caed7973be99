/*
 * Wraps a Syncfusion SfCalendar in a panel that has its own month and year header and arrow
 * buttons. The constructor styles the month cells and hooks MonthChanged, which updates the Month
 * and Year labels and the cached _month and _year to match the displayed month. Tapping the month
 * label opens year view and tapping the year label opens decade view. _isPressMonth tells the
 * view-mode handler which of the two started it. RegisterSelectDate puts the calendar back in
 * month view and listens for a ResetDate message from CalendarPageViewModel, and
 * UnRegisterSelectDate removes that subscription.
 */
using GalraVo.Controls;
using GalraVo.Helpers;
using GalraVo.ViewModels.Template;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.Views.Template
{
    public partial class CalendarView : ContentView
    {
        /// <summary>
        /// Holds -1 until the first MonthChanged event sets it, as does _year.
        /// </summary>
        int _month = -1;
        int _year = -1;
        bool _isPressMonth;

        public CalendarView()
        {
            InitializeComponent();
            calendar.MonthViewSettings = new MonthViewSettings
            {
                WeekEndTextColor = Color.FromHex("#C9C9C9"),
                DateTextAlignment = DateTextAlignment.Corner,
                CurrentMonthBackgroundColor = Color.FromHex("#FFFFFF"),
                CurrentMonthTextColor = Color.FromHex("#000000"),
                DateSelectionColor = Color.FromHex("#50B748"),
                SelectionShape = SelectionShape.Circle,
                TodayTextColor = Color.FromHex("#50B748"),
                SelectedDayTextColor = Color.FromHex("#FFFFFF"),
                PreviousMonthTextColor = Color.FromHex("#C9C9C9"),
                TodaySelectionBackgroundColor = Color.FromHex("#50B748"),
                // The resource is a plain string (App.xaml), not an OnPlatform<string>: that cast
                // threw an InvalidCastException.
                DayCellFontFamily = (string)Application.Current.Resources["FontFamilyRegular"],
                DayHeaderFontFamily = (string)Application.Current.Resources["FontFamilyRegular"],

                MonthLabelSettings = new MonthLabelSettings
                {
                    DateFormat = "dd",
                    DayLabelSize = 20,
                    DayFormat = "EEE",
                    DateLabelSize = 20
                }
            };
            // Calendar_MonthChanged uses the same culture for the header's month name, so the
            // header matches the grid.
            calendar.Locale = LocalizationResourceHelper.CurrentCulture;
            calendar.MonthChanged += Calendar_MonthChanged;
        }

        public void ResetDate()
        {
            if (calendar.SelectedDate.HasValue)
            {
                // Brings the visible month back to the selected date without changing the
                // selection. It does nothing when no date is selected.
                calendar.MoveToDate = calendar.SelectedDate.Value;
            }
        }

        void Calendar_MonthChanged(object sender, MonthChangedEventArgs e)
        {
            _month = e.args.CurrentValue.Month;
            _year = e.args.CurrentValue.Year;
            // For example, month 3 gives the current culture's name for the third month.
            Month.Text = LocalizationResourceHelper.CurrentCulture.DateTimeFormat.GetMonthName(_month);
            Year.Text = _year.ToString();
        }

        void Right_Clicked(object sender, System.EventArgs e)
        {
            BackgroundColorChangerHelper.ChangeBackGroundColorIndex(RightBtn, "C9C9C9", 0.1);
            calendar.Forward();
        }

        void Left_Clicked(object sender, System.EventArgs e)
        {
            BackgroundColorChangerHelper.ChangeBackGroundColorIndex(LeftBtn, "C9C9C9", 0.1);
            calendar.Backward();
        }

        void Calendar_OnOnMonthCellLoaded(object sender, MonthCellLoadedEventArgs e)
        {
            
        }

        public void RegisterSelectDate()
        {
            ResetViewMode();
            // The subscription is keyed on this view, so UnRegisterSelectDate removes exactly this
            // one.
            MessagingCenter.Subscribe<CalendarPageViewModel>(this, ParameterConstant.ResetDate,
                sender =>
                {
                    ResetDate();
                });
        }

        public void UnRegisterSelectDate()
        {
            MessagingCenter.Unsubscribe<CalendarPageViewModel>(this, ParameterConstant.ResetDate);
        }

        private void ShowMonthView_OnTapped(object sender, System.EventArgs e)
        {
            BackgroundColorChangerHelper.ChangeBackGroundColorIndex(Month, "C9C9C9", 0.1);
            // Marks that year view was opened from the month label, so calendar_OnViewModeChanged
            // leaves the calendar in year view.
            _isPressMonth = true;
            calendar.ViewMode = ViewMode.YearView;
        }

        private void ShowYearView_OnTapped(object sender, System.EventArgs e)
        {
            BackgroundColorChangerHelper.ChangeBackGroundColorIndex(Year, "C9C9C9", 0.1);
            _isPressMonth = false;
            calendar.ViewMode = ViewMode.Decade;
        }

        public void ResetViewMode()
        {
            calendar.ViewMode = ViewMode.MonthView;
        }

        private void calendar_OnViewModeChanged(object obj, ViewModeChangedEventArgs e)
        {
            // Reaching year view without a month-label tap means a year was picked in decade view.
            // The calendar then returns straight to month view in that year and keeps the cached
            // month.
            if(e.ViewMode == ViewMode.YearView && !_isPressMonth)
            {
                calendar.ViewMode = ViewMode.MonthView;
                // The day is today's day clamped to the month's length. For example, on the 31st
                // with month 2 of 2023, Min(31, 28) gives 28.
                calendar.MoveToDate = new System.DateTime(e.DateTime.Year, _month, System.Math.Min(System.DateTime.Now.Day, System.DateTime.DaysInMonth(e.DateTime.Year, _month)));
            }
        }
    }
}
