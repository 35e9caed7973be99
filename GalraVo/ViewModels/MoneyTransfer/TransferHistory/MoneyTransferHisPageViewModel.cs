using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Helpers;
using GalraVo.Models.Dto;
using GalraVo.Resources;
using GalraVo.Services.Transfer;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.ViewModels.MoneyTransfer.TransferHistory
{
    /// <summary>
    /// The money transfers between two dates (dd/MM/yyyy, picked on the calendar popup). A row
    /// opens the transfer's detail popup, where a waiting transfer can be cancelled.
    /// </summary>
    public class MoneyTransferHisPageViewModel : ViewModelBase
    {
        private const string DateFormat = "dd/MM/yyyy";

        private readonly ITransferService _transferService;
        private readonly IPageDialogService _pageDialogService;
        private bool _isFirstLoad = true;
        private bool _isRequesting;

        private string _fromDate;
        public string FromDate
        {
            get => _fromDate;
            set => SetProperty(ref _fromDate, value);
        }

        private string _toDate;
        public string ToDate
        {
            get => _toDate;
            set => SetProperty(ref _toDate, value);
        }

        private ObservableCollection<MoneyTransferHistoryDto> _listTransfer = new ObservableCollection<MoneyTransferHistoryDto>();
        public ObservableCollection<MoneyTransferHistoryDto> ListTransfer
        {
            get => _listTransfer;
            set => SetProperty(ref _listTransfer, value);
        }

        private bool _isProcess;
        public bool IsProcess
        {
            get => _isProcess;
            set => SetProperty(ref _isProcess, value);
        }

        /// <summary>True after a search that found no transfer.</summary>
        private bool _isEmpty;
        public bool IsEmpty
        {
            get => _isEmpty;
            set => SetProperty(ref _isEmpty, value);
        }

        public DelegateCommand SearchTransferCommand { get; }
        public DelegateCommand FromDateCommand { get; }
        public DelegateCommand ToDateCommand { get; }
        public DelegateCommand<MoneyTransferHistoryDto> SelectTransferCommand { get; }

        public MoneyTransferHisPageViewModel(INavigationService navigationService, ITransferService transferService,
            IPageDialogService pageDialogService) : base(navigationService)
        {
            _transferService = transferService;
            _pageDialogService = pageDialogService;

            // The default range is yesterday through today, as on the order history.
            var today = DateTime.Today;
            FromDate = today.AddDays(-1).ToString(DateFormat, CultureInfo.InvariantCulture);
            ToDate = today.ToString(DateFormat, CultureInfo.InvariantCulture);

            SearchTransferCommand = new DelegateCommand(async () => await SearchTransfer());
            FromDateCommand = new DelegateCommand(async () => await SelectDate(ParameterConstant.StartDate, 1, FromDate));
            ToDateCommand = new DelegateCommand(async () => await SelectDate(ParameterConstant.EndDate, 2, ToDate));
            SelectTransferCommand = new DelegateCommand<MoneyTransferHistoryDto>(async transfer => await SelectTransfer(transfer));
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // Back from the calendar: the date picked replaces the one it was opened for.
            if (parameters != null && parameters.ContainsKey(ParameterConstant.StartDate) && parameters[ParameterConstant.StartDate] is DateTime startDate)
            {
                FromDate = startDate.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            else if (parameters != null && parameters.ContainsKey(ParameterConstant.EndDate) && parameters[ParameterConstant.EndDate] is DateTime endDate)
            {
                ToDate = endDate.ToString(DateFormat, CultureInfo.InvariantCulture);
            }
            // The first showing lists the default range; a cancelled transfer lists it again.
            else if (_isFirstLoad || (parameters != null && parameters.ContainsKey(DetailTransferHisPageViewModel.TransferCancelledParameter)))
            {
                _isFirstLoad = false;
                await SearchTransfer();
            }
        }

        private async Task SelectDate(string key, int value, string date)
        {
            await NavigationService.NavigateAsync("CalendarPage", new NavigationParameters
            {
                { key, value },
                { ParameterConstant.Date, date },
            });
        }

        private async Task SearchTransfer()
        {
            if (_isRequesting)
            {
                return;
            }

            _isRequesting = true;
            try
            {
                if (DateTime.TryParseExact(FromDate, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var from)
                    && DateTime.TryParseExact(ToDate, DateFormat, CultureInfo.InvariantCulture, DateTimeStyles.None, out var to)
                    && to < from)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1001, AppResources._1351, "OK");
                    return;
                }

                IsProcess = true;
                var transfers = await _transferService.GetTransferListAsync(FromDate, ToDate);
                ListTransfer = new ObservableCollection<MoneyTransferHistoryDto>(transfers ?? Enumerable.Empty<MoneyTransferHistoryDto>());
                IsEmpty = ListTransfer.Count == 0;
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
                await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1008, "OK");
            }
            finally
            {
                IsProcess = false;
                _isRequesting = false;
            }
        }

        private async Task SelectTransfer(MoneyTransferHistoryDto transfer)
        {
            if (transfer == null)
            {
                return;
            }

            await NavigationService.NavigateAsync("DetailTransferHisPage", new NavigationParameters
            {
                { DetailTransferHisPageViewModel.TransferHisParameter, transfer },
            });
        }
    }
}
