using System;
using System.Globalization;
using Prism.Commands;
using Prism.Navigation;
using Xamarin.Forms;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.ViewModels.Template
{
    /// <summary>
    /// The date picker popup. The caller names the date it asks for with the key StartDate or
    /// EndDate, and may pass the date it shows now (dd/MM/yyyy) under Date. OK goes back with the
    /// chosen DateTime under the same key; Cancel goes back with nothing.
    /// </summary>
    public class CalendarPageViewModel : ViewModelBase
    {
        private DateTime? _selectedDate;
        private string _dateKey;

        /// <summary>Bound two-way to the calendar's selected day.</summary>
        public DateTime? SelectedDate
        {
            get => _selectedDate;
            set => SetProperty(ref _selectedDate, value);
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand AcceptCommand { get; }

        public CalendarPageViewModel(INavigationService navigationService) : base(navigationService)
        {
            BackCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
            AcceptCommand = new DelegateCommand(Accept);
        }

        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // The callers send StartDate = 1 or EndDate = 2; the value only says which date is
            // asked for.
            _dateKey = parameters != null && parameters.ContainsKey(ParameterConstant.EndDate) ? ParameterConstant.EndDate : ParameterConstant.StartDate;

            // Without a readable current date the calendar starts on today.
            SelectedDate = parameters != null && parameters.ContainsKey(ParameterConstant.Date)
                && DateTime.TryParseExact(parameters[ParameterConstant.Date]?.ToString(), "dd/MM/yyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out var date)
                ? date
                : DateTime.Today;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            // The popup has shown its calendar view by now, which then moves to the selected
            // date's month.
            MessagingCenter.Send(this, ParameterConstant.ResetDate);
        }

        private async void Accept()
        {
            if (!SelectedDate.HasValue)
            {
                return;
            }

            await NavigationService.GoBackAsync(new NavigationParameters { { _dateKey, SelectedDate.Value.Date } });
        }
    }
}
