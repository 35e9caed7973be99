using System;
using System.Threading.Tasks;
using GalraVo.Helpers;
using GalraVo.Models.Dto;
using GalraVo.Resources;
using GalraVo.Services.Transfer;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace GalraVo.ViewModels.MoneyTransfer.TransferHistory
{
    /// <summary>
    /// The popup with one transfer of the history. A transfer still waiting (TransStt "1") can be
    /// cancelled; the history page then lists the transfers again.
    /// </summary>
    public class DetailTransferHisPageViewModel : ViewModelBase
    {
        /// <summary>The navigation parameter holding the transfer shown (a MoneyTransferHistoryDto).</summary>
        public const string TransferHisParameter = "TransferHis";

        /// <summary>The parameter this popup goes back with once the transfer is cancelled.</summary>
        public const string TransferCancelledParameter = "TransferCancelled";

        private readonly ITransferService _transferService;
        private readonly IPageDialogService _pageDialogService;
        private bool _isRequesting;

        private MoneyTransferHistoryDto _transferHis;
        public MoneyTransferHistoryDto TransferHis
        {
            get => _transferHis;
            set => SetProperty(ref _transferHis, value);
        }

        public DelegateCommand BackCommand { get; }
        public DelegateCommand CancelOrderTranferCommand { get; }

        public DetailTransferHisPageViewModel(INavigationService navigationService, ITransferService transferService,
            IPageDialogService pageDialogService) : base(navigationService)
        {
            _transferService = transferService;
            _pageDialogService = pageDialogService;
            BackCommand = new DelegateCommand(async () => await NavigationService.GoBackAsync());
            CancelOrderTranferCommand = new DelegateCommand(async () => await CancelOrderTranfer());
        }

        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            if (parameters != null && parameters.ContainsKey(TransferHisParameter))
            {
                TransferHis = parameters.GetValue<MoneyTransferHistoryDto>(TransferHisParameter);
            }
        }

        private async Task CancelOrderTranfer()
        {
            // Stops a second tap while the first cancellation is still running.
            if (_isRequesting || TransferHis == null)
            {
                return;
            }

            _isRequesting = true;
            try
            {
                if (!await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1322, AppResources._1120, AppResources._1029))
                {
                    return;
                }

                var result = await _transferService.CancelTransferAsync(TransferHis.TranID, TransferHis.TransType);

                // 0 is success; -1 means no answer, any other code is a server error id.
                if (result == 0)
                {
                    await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1180, "OK");
                    await NavigationService.GoBackAsync(new NavigationParameters { { TransferCancelledParameter, true } });
                }
                else
                {
                    var errorMessage = result == -1 ? AppResources._1008 : await ErrorCodeHelper.GetErrorMessage(result);
                    await _pageDialogService.DisplayAlertAsync(AppResources._1014, errorMessage, "OK");
                }
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
                await _pageDialogService.DisplayAlertAsync(AppResources._1014, AppResources._1008, "OK");
            }
            finally
            {
                _isRequesting = false;
            }
        }
    }
}
