/*
 * Holds the stock code that a chart page shows and the chart's language, and lets the user go
 * back. The constructor reads the language id once from the stored "Language" property and falls
 * back to the Vietnamese setting when none is stored. OnNavigatedTo then sets the stock code from
 * the "RequestChangeChart" navigation parameter, taking its ToString.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using System.Threading.Tasks;

namespace GalraVo.ViewModels.Info
{
    public class ChartStockDetailPageViewModel : ViewModelBase
    {
        private string _stockCode;
        private int _language;

        public string StockCode
        {
            get { return _stockCode; }
            set { SetProperty(ref _stockCode, value); }
        }

        public string ChartLocale
        {
            get
            {
                // Only the Vietnamese id gives "VI"; every other id, including an unknown one,
                // gives "EN".
                return _language == AppSettings.LanguageVI.Id ? "VI" : "EN";
            }
        }

        public DelegateCommand GoBackCommand { get; }

        public ChartStockDetailPageViewModel(INavigationService navigationService, IPropertyService propertyService)
            : base(navigationService)
        {
            GoBackCommand = new DelegateCommand(async () => await GoBackAsync());
            _language = propertyService.Exists("Language") ? propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
        }

        private async Task GoBackAsync()
        {
            await NavigationService.GoBackAsync();
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            if (parameters != null && parameters.ContainsKey("RequestChangeChart"))
            {
                // Without that parameter the previous stock code stays as it was.
                StockCode = parameters["RequestChangeChart"].ToString();
            }
        }
    }
}
