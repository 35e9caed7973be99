/*
 * Lists four transfer types and sends the chosen type's code to the transfer detail page as the
 * TransType navigation parameter. That page's view model reads the code to pick its limit and
 * template. A flag blocks a second navigation while one is in progress.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Configurations;
using GalraVo.Resources;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;

namespace GalraVo.ViewModels.MoneyTransfer
{
    public class TransfersPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Codes here must match the cases in TransferDetailPageViewModel.GetMaxQuantity; a code
        /// outside them gives a limit of 0 there.
        /// </summary>
        public IEnumerable<TransferType> TransferTypes { get; set; }

        public DelegateCommand<string> NavigateToTransferDetailCommand { get; set; }
        public DelegateCommand ClickMoneyTranferHistoryCommand { get; set; }

        private bool _isRequesting;
        private readonly IPageDialogService _dialogService;

        public TransfersPageViewModel(INavigationService navigationService, IPageDialogService dialogService) : base(navigationService)
        {

            _dialogService = dialogService;
            _isRequesting = false;
            NavigateToTransferDetailCommand = new DelegateCommand<string>(async transferType => await NavigateToTransferDetail(transferType));
            ClickMoneyTranferHistoryCommand = new DelegateCommand(ClickMoneyTranferHistory);

            TransferTypes = new List<TransferType>()
            {
                new TransferType(){ TransType = "2" , TypeName = AppResources._1206},
                new TransferType(){ TransType = "4" , TypeName = AppResources._1207},
                new TransferType(){ TransType = "1" , TypeName = AppResources._1205},
                new TransferType(){ TransType = "3" , TypeName = AppResources._1208}
            };

        }

        /// <summary>
        /// Skips the request while a previous one is pending. A blank code shows an alert and
        /// clears the flag. Otherwise the flag is cleared only after NavigateAsync completes, so
        /// taps during the transition are ignored.
        /// </summary>
        private async Task NavigateToTransferDetail(string transferType)
        {
            //prevent tap 2 times
            if (_isRequesting)
            {
                return;
            }
            _isRequesting = true;

            if (String.IsNullOrWhiteSpace(transferType))
            {
                await _dialogService.DisplayAlertAsync(AppResources._1014, AppResources._1008, "OK");
                _isRequesting = false;
                return;
            }

            await NavigationService.NavigateAsync(AppSettings.TransferDetailPage, new NavigationParameters {{AppConstants.MoneyTransferConstants.TransType, transferType}});
            _isRequesting = false;
        }



        private async void ClickMoneyTranferHistory()
        {
            await NavigationService.NavigateAsync(AppSettings.MoneyTransferHisPage);
        }


    }

    /// <summary>
    /// Pairs a trans type code with its display name for the list.
    /// </summary>
    public class TransferType
    {
        public string TransType { get; set; }
        public string TypeName { get; set; }
    }
}
