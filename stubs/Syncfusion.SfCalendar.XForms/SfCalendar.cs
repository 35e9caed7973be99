// Stands in for Syncfusion.SfCalendar.XForms.SfCalendar: its HeaderView and the selected date, a shown month that moves, and month, year and decade views; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Globalization;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public enum ViewMode
    {
        MonthView,
        YearView,
        Decade
    }

    public enum TransitionMode
    {
        Card
    }

    public class SfCalendar : TemplatedView
    {
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(
            nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfCalendar)b).ShowSelectedDate());

        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(
            nameof(ViewMode), typeof(ViewMode), typeof(SfCalendar), ViewMode.MonthView, propertyChanged: OnViewModeChangedInternal);

        public static readonly BindableProperty EnableSwipingProperty = BindableProperty.Create(
            nameof(EnableSwiping), typeof(bool), typeof(SfCalendar), true);

        public static readonly BindableProperty HeaderViewProperty = BindableProperty.Create(
            nameof(HeaderView), typeof(View), typeof(SfCalendar), null, propertyChanged: OnHeaderViewChanged);

        // The shown parts, the header view and then the selected date (a label): the children of the one layout the template makes.
        // (Kept as a list, not as the layout itself, so the phone does not name the layout after this field.)
        readonly IList<View> _parts;
        // The first day of the month shown.
        DateTime _shown;
        DateTime _moveToDate;
        CultureInfo _locale;

        public SfCalendar()
        {
            var layout = new StackLayout { Spacing = 0, Children = { new Label { IsVisible = false } } };
            _parts = layout.Children;
            ControlTemplate = new ControlTemplate(() => layout);
            _shown = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            // The first month is shown once the calendar is on screen, after the page that holds it is made.
            Device.BeginInvokeOnMainThread(() => MonthChanged?.Invoke(this, new MonthChangedEventArgs(_shown)));
        }

        // Raised when the month shown changes, and for the first month shown.
        public event EventHandler<MonthChangedEventArgs> MonthChanged;
        public event EventHandler<ViewModeChangedEventArgs> OnViewModeChanged;

        public DateTime? SelectedDate
        {
            get => (DateTime?)GetValue(SelectedDateProperty);
            set => SetValue(SelectedDateProperty, value);
        }

        public ViewMode ViewMode
        {
            get => (ViewMode)GetValue(ViewModeProperty);
            set => SetValue(ViewModeProperty, value);
        }

        public View HeaderView
        {
            get => (View)GetValue(HeaderViewProperty);
            set => SetValue(HeaderViewProperty, value);
        }

        // Shows the month of that date.
        public DateTime MoveToDate
        {
            get => _moveToDate;
            set
            {
                _moveToDate = value;
                Show(new DateTime(value.Year, value.Month, 1));
            }
        }

        // The culture the selected date is written in.
        public CultureInfo Locale
        {
            get => _locale;
            set
            {
                _locale = value;
                ShowSelectedDate();
            }
        }

        // How the calendar would be drawn and swiped; nothing is.
        public bool EnableSwiping
        {
            get => (bool)GetValue(EnableSwipingProperty);
            set => SetValue(EnableSwipingProperty, value);
        }

        public MonthViewSettings MonthViewSettings { get; set; } = new MonthViewSettings();
        public double HeaderHeight { get; set; }
        public TransitionMode TransitionMode { get; set; }

        // The next month, year or decade, as the view shows.
        public void Forward() => Step(1);

        public void Backward() => Step(-1);

        // What a tap on a day, month or year does in the view shown; the phone may call it directly. The month
        // view selects the day; the year view opens the month view on that month; the decade view opens the year
        // view on that year.
        public void TapDate(DateTime date)
        {
            if (!IsEnabled) return;
            switch (ViewMode)
            {
                case ViewMode.MonthView:
                    Show(new DateTime(date.Year, date.Month, 1));
                    SelectedDate = date.Date;
                    break;
                case ViewMode.YearView:
                    Show(new DateTime(date.Year, date.Month, 1));
                    ViewMode = ViewMode.MonthView;
                    break;
                default:
                    Show(new DateTime(date.Year, _shown.Month, 1));
                    ViewMode = ViewMode.YearView;
                    break;
            }
        }

        // A template's root does not inherit the BindingContext by itself; the shown parts should.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in ((IElementController)this).LogicalChildren)
                SetInheritedBindingContext(child, BindingContext);
        }

        void Step(int count)
        {
            switch (ViewMode)
            {
                case ViewMode.MonthView:
                    Show(_shown.AddMonths(count));
                    break;
                case ViewMode.YearView:
                    Show(_shown.AddYears(count));
                    break;
                default:
                    Show(_shown.AddYears(10 * count));
                    break;
            }
        }

        void Show(DateTime month)
        {
            if (month == _shown) return;
            _shown = month;
            MonthChanged?.Invoke(this, new MonthChangedEventArgs(month));
        }

        void ShowSelectedDate()
        {
            var label = (Label)_parts[_parts.Count - 1];
            label.Text = SelectedDate?.ToString("d", Locale ?? CultureInfo.CurrentCulture);
            label.IsVisible = SelectedDate != null;
        }

        static void OnViewModeChangedInternal(BindableObject bindable, object oldValue, object newValue)
        {
            var calendar = (SfCalendar)bindable;
            calendar.OnViewModeChanged?.Invoke(calendar, new ViewModeChangedEventArgs((ViewMode)newValue, calendar._shown));
        }

        static void OnHeaderViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var parts = ((SfCalendar)bindable)._parts;
            if (oldValue != null)
                parts.Remove((View)oldValue);
            if (newValue != null)
                parts.Insert(0, (View)newValue);
        }
    }

    public class MonthChangedEventArgs : EventArgs
    {
        internal MonthChangedEventArgs(DateTime month) => args = new MonthEventParameters(month);

        public MonthEventParameters args { get; }
    }

    public class MonthEventParameters
    {
        internal MonthEventParameters(DateTime currentValue) => CurrentValue = currentValue;

        // The first day of the month shown.
        public DateTime CurrentValue { get; }
    }

    public class ViewModeChangedEventArgs : EventArgs
    {
        internal ViewModeChangedEventArgs(ViewMode viewMode, DateTime dateTime)
        {
            ViewMode = viewMode;
            DateTime = dateTime;
        }

        public ViewMode ViewMode { get; }

        // The first day of the month shown.
        public DateTime DateTime { get; }
    }

    public class MonthCellLoadedEventArgs : EventArgs
    {
        internal MonthCellLoadedEventArgs()
        {
        }
    }
}
