/*
 * Backs the settings page. It switches the UI language through two flag commands or a command
 * taking a language ID string, and opens notification settings, app rating and the version
 * display. The current language ID is read once, in the constructor, from the stored "Language"
 * value, with Vietnamese as the default. The flag images are derived from that ID. A language
 * change saves the new ID, clears the page cache and rebuilds the navigation stack so the pages
 * load in the new culture.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.DependencyServices;
using GalraVo.Helpers;
using GalraVo.Resources;
using Prism.Commands;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Essentials;
using Xamarin.Forms;
using LocalizationResourceHelper = GalraVo.Helpers.LocalizationResourceHelper;

namespace GalraVo.ViewModels.Home
{
    public class SettingPageViewModel : ViewModelBase
    {
        public Command ImageUSAClick { get; set; }
        public Command ImgVNClick { get; set; }
        public Command RateAppCommand { get; set; }

        private string _sourceImageEN;
        private string _sourceImageVI;

        private INavigationService _navigationService;
        private IPropertyService _propertyService;
        private int _currentLanguageId;
        private readonly IPageDialogService _pageDialogService;
        /// <summary>
        /// The getter ignores the backing field and derives the image from the language ID. ID 2
        /// shows the highlighted English flag.
        /// </summary>
        public string SourceImageEN
        {
            get
            {
                if (_currentLanguageId == 2)
                {
                    return "resource://GalraVo.Resources.Svg.icon_enable_flag_en.svg";
                }
                else
                {
                    return "resource://GalraVo.Resources.Svg.icon_flag_en.svg";
                }
            }
            set => SetProperty(ref _sourceImageEN, value);
        }


        /// <summary>
        /// The highlighted Vietnamese flag shows only when the language ID is 1. Any other ID shows
        /// the plain flag.
        /// </summary>
        public string SourceImageVI
        {
            get
            {
                if (_currentLanguageId != 1)
                {
                    return "resource://GalraVo.Resources.Svg.icon_flag_vi.svg";
                }
                else
                {
                    return "resource://GalraVo.Resources.Svg.icon_enable_flag_vi.svg";
                }
            }
            set => SetProperty(ref _sourceImageVI, value);
        }

        public DelegateCommand NotiSettingCommand { get; set; }

        public string AppVersion => App.AppVersion;

        public SettingPageViewModel(INavigationService navigationService, IPropertyService propertyService, IPageDialogService pageDialogService) : base(navigationService)
        {
            _pageDialogService = pageDialogService;
            _navigationService = navigationService;
            _propertyService = propertyService;
            ImageUSAClick = new Command(async () => await ChangeLanguageUSA());
            ImgVNClick = new Command(async () => await ChangeLanguageVN());
            RateAppCommand = new Command(RateApp);
            ChangeLanguageCommand = new DelegateCommand<string>(async (language) => await ChangeLanguage(language));
            // Falls back to the Vietnamese language ID when no language has been stored yet.
            _currentLanguageId = propertyService.Exists("Language") ? propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
            NotiSettingCommand = new DelegateCommand(NotiSettingClick);
        }
        private async void NotiSettingClick()
        {
            await _navigationService.NavigateAsync("SettingNotiPage");
        }
        public DelegateCommand<string> ChangeLanguageCommand { get; }

        private void RateApp()
        {
            DependencyService.Get<IHandleRateApp>().RateApp();
        }

        #region ChangeLanguage
        private async Task ChangeLanguageUSA()
        {
            await ChangeLanguage("2");
        }

        private async Task ChangeLanguageVN()
        {
            await ChangeLanguage("1");
        }

        private async Task ChangeLanguage(string language)
        {
            // The string is parsed with Convert.ToInt16. The ID must exist in
            // AppSettings.LanguageList, because First throws when nothing matches.
            var languageId = Convert.ToInt16(language);
            var culture = AppSettings
                .LanguageList
                .First(l => l.Id == languageId)
                .CultureName;

            LocalizationResourceHelper.SetCulture(new System.Globalization.CultureInfo(culture));
            // AppResources gets the same culture, so resource lookups after this point use the new
            // language.
            AppResources.Culture = LocalizationResourceHelper.CurrentCulture;
            _propertyService.SetValue("Language", languageId);
            await _propertyService.SavePropertiesAsync();

            // Replacing the cache dictionary discards views built in the old language.
            ContentPageCache.PageDictionary = new Dictionary<string, View>();

            // The absolute path rebuilds the stack as MainPage, then a NavigationPage holding
            // SettingPage, so the pages are created again under the new culture.
            await _navigationService.NavigateAsync("/MainPage/NavigationPage/SettingPage");
        }
        #endregion
    }
}
