/*
 * Keeps an account cash summary for a money bar and refreshes it on a timer. The report service is
 * resolved from the running application's container rather than injected, so the app must be set
 * up before this is constructed. StartTimer fetches once, then starts the periodic timer if it is
 * not already running, and StopTimer halts it. Each fetch replaces AssetFutureDto as a whole,
 * using a zero-filled object when the service returns null. The transfer command either broadcasts
 * a message or navigates, depending on the flag given at construction.
 */
using GalraVo.Configurations;
using GalraVo.Helpers;
using GalraVo.Infrastructure;
using GalraVo.Models.Dto.Sliders;
using GalraVo.Services.Report;
using Prism.Commands;
using Prism.Ioc;
using Prism.Mvvm;
using Prism.Navigation;
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Info
{
    public class MoneyBarViewModel : BindableBase
    {
        private IReportService _reportService;

        private readonly INavigationService _navigationService;

        private AssetFutureDto _assetFuture;
        public AssetFutureDto AssetFutureDto
        {
            get { return _assetFuture; }
            set { SetProperty(ref _assetFuture, value); }
        }

        private Timer _timer;

        public ICommand NavigationTransferCommand { get; set; }

        /// <summary>
        /// When true, the transfer command sends "NavigationTransfer" to the app through the
        /// messaging center instead of navigating itself.
        /// </summary>
        public bool CheckMenuHorizontalPage;

        /// <summary>
        /// Stops fetches from overlapping: a tick that arrives while a request is still awaited
        /// returns at once rather than queueing a second request.
        /// </summary>
        private bool _isRequesting;

        public MoneyBarViewModel(bool checkMenuHorizontalPage, INavigationService navigationService)
        {
            InitService();
            _navigationService = navigationService;

            _isRequesting = false;
            AssetFutureDto = new AssetFutureDto
            {
                Dfpts = "0",
                Dvsd = "0",
                ProfitLossPos = "0",
               
            };
            CheckMenuHorizontalPage = checkMenuHorizontalPage;
            // Each tick awaits a fetch, and the guard drops it if the previous fetch is still
            // running.
            _timer = new Timer(TimeSpan.FromSeconds(AppConstants.TradingConstants.TimerMoneyBar), async () => { await GetDataMoneyAsync(); });
            NavigationTransferCommand = new DelegateCommand(NavigationTransfer);
        }

        public async Task GetDataMoneyAsync()
        {
            if (_isRequesting)
            {
                return;
            }
            _isRequesting = true;
            try
            {
                var data = await _reportService.GetReportCash();
                // A null reply resets the bar to zeros instead of keeping the earlier figures.
                AssetFutureDto = data ?? new AssetFutureDto
                {
                    Dfpts = "0",
                    Dvsd = "0",
                    ProfitLossPos = "0",
                    
                };
            }
            catch (Exception ex)
            {
                // Failures are logged and the previous summary stays on screen.
                CrashesHelper.TrackError(ex);
                _isRequesting = false;
            }
            _isRequesting = false;
        }

        /// <summary>
        /// Because it is async void, callers go on at once; the timer starts only after the first
        /// fetch completes.
        /// </summary>
        public async void StartTimer()
        {
            await GetDataMoneyAsync();
            if (_timer != null && !_timer.Started)
            {
                _timer.Start();
            }
        }

        public void StopTimer()
        {
            _timer?.Stop();
        }

        public void InitService()
        {
            var app = (App)Application.Current;
            _reportService = app.Container.Resolve<IReportService>();
        }

        private async void NavigationTransfer()
        {
            if (CheckMenuHorizontalPage)
            {
                //Using messaging center switch to TransferPage
                MessagingCenter.Send(((App)Xamarin.Forms.Application.Current), "NavigationTransfer");
            }
            else
            {
                // Pushes the transfers page onto this view model's own navigation stack.
                await _navigationService.NavigateAsync("TransfersPage");
            }
        }
    }
}
