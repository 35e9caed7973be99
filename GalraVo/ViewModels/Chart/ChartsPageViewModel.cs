/*
 * Gives the chart page a fixed stock code, a session token re-read from the property store on each
 * arrival, and a chart locale based on the language setting. The language is read once, in the
 * constructor.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using Prism.Navigation;

namespace GalraVo.ViewModels.Chart
{
    public class ChartsPageViewModel : ViewModelBase
    {
        private readonly IPropertyService _propertyService;

        private string _stockCode;
        private int _language;

        private string _sessionToken;

        public string StockCode
        {
            get => _stockCode;
            set => SetProperty(ref _stockCode, value);
        }
        public string SessionToken
        {
            get => _sessionToken;
            set => SetProperty(ref _sessionToken, value);
        }
        public string ChartLocale
        {
            get
            {
                // Only the VI id yields "VI"; every other stored id, EN included, yields "EN".
                return _language != AppSettings.LanguageVI.Id ? "EN" : "VI";
            }
        }

        public ChartsPageViewModel(INavigationService navigationService, IPropertyService propertyService) : base(navigationService)
        {
            _propertyService = propertyService;

            // When no "Language" key is stored, the language falls back to VI. A setting changed
            // after construction is not seen by this instance.
            _language = _propertyService.Exists("Language") ? _propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            StockCode = "VN30F1M";
            // The token is read again on every arrival, so a token renewed between visits is
            // picked up.
            SessionToken = _propertyService.GetValueAsync<string>("SessionToken");
        }
    }
}
