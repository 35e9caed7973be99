/*
 * Shows a maintenance notice that arrives in the navigation parameters and picks its description
 * in the stored language. OnNavigatingTo fills the model, then OnNavigatedTo starts a five-second
 * poll of the cached shovel status. When a non-null status other than Update comes back, polling
 * stops and the popup is hidden on the main thread. Leaving the page also stops the timer and
 * clears the ShovelHelper flag, so a later notice can show.
 */
using System;
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Services.UpdateSystem;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo.ViewModels.Global
{
    public class UpdateSystemPopupPageViewModel : ViewModelBase
    {
        private IPropertyService _propertyService;
        private UpdateSystemModel _updateSystem;
        private int _currentLanguageId;
        private readonly ICacheUpdateSystemService _cacheUpdateSystemService;
        /// <summary>
        /// Created once in the constructor. It is started on each arrival and stopped on leaving or
        /// when maintenance ends, so the same instance can run several times.
        /// </summary>
        private readonly Infrastructure.Timer _timer;
        public UpdateSystemModel UpdateSystem
        {
            get => _updateSystem;
            set => SetProperty(ref _updateSystem, value);
        }
        public UpdateSystemPopupPageViewModel(INavigationService navigationService, IPropertyService propertyService, ICacheUpdateSystemService cacheUpdateSystemService) : base(navigationService)
        {
            _propertyService = propertyService;
            _cacheUpdateSystemService = cacheUpdateSystemService;
            // While the notice shows, the gateway's shovel/get is asked whether the maintenance is over.
            _timer = new Infrastructure.Timer(TimeSpan.FromSeconds(5), CheckShovel);
        }

        public override void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _timer.Start();
        }

        /// <summary>The notice closed (back, or the maintenance is over): a later one may show again.</summary>
        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            _timer.Stop();
            ShovelHelper.IsShowPopupShovel = false;
        }

        /// <summary>
        /// This is async void, so any exception is caught here and reported rather than escaping
        /// the timer callback.
        /// </summary>
        private async void CheckShovel()
        {
            try
            {
                var shovel = await _cacheUpdateSystemService.GetCacheShovel();
                // A null result or a status still equal to Update keeps the timer running, so the
                // next tick checks again.
                if (shovel != null && shovel.FUStatus != UpdateSystemStatus.Update)
                {
                    _timer.Stop();
                    // Marshals the hide onto the main thread, whatever thread the timer callback
                    // runs on.
                    Device.BeginInvokeOnMainThread(() => ShovelHelper.HideDisplayPopupShovel(NavigationService));
                }
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        public override void OnNavigatingTo(INavigationParameters parameters)
        {
            base.OnNavigatingTo(parameters);
            // Read on every arrival, with VI as the default when no "Language" key is stored.
            _currentLanguageId = _propertyService.Exists("Language") ? _propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
            if (parameters != null &&
                parameters.ContainsKey(TradingConstants.UpdateSystemPopup))
            {
                // Any exception while reading or localizing the parameter is reported and
                // swallowed, so the popup still opens.
                try
                {
                    var updateSystem = parameters.GetValue<UpdateSystemModel>(TradingConstants.UpdateSystemPopup);
                    UpdateSystem = updateSystem;
                    // A null model passed under the key leaves UpdateSystem null and nothing is
                    // localized.
                    if (UpdateSystem != null)
                    {
                        // Desc is overwritten on the passed object itself; a language id that is
                        // neither VI nor EN leaves Desc as it arrived.
                        if (_currentLanguageId == AppSettings.LanguageVI.Id)
                        {
                            UpdateSystem.Desc = UpdateSystem.FUDescVN;
                        }
                        else if (_currentLanguageId == AppSettings.LanguageEN.Id)
                        {
                            UpdateSystem.Desc = UpdateSystem.FUDescEN;
                        }
                    }
                }
                catch (Exception ex)
                {
                    CrashesHelper.TrackError(ex);
                }
            }
        }
    }
}
