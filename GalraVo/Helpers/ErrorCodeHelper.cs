/*
 * Handles server error conditions in the UI and turns error ids into localized messages. The
 * session-loss and first-password flows run on the main thread, use static flags so only one
 * dialog appears at a time, show an alert, then navigate to LoginPage or ChangePassFirstPage2. The
 * two message lookups read the language setting, fetch the error record from the local database
 * and pick the Vietnamese or English text.
 */
using System;
using System.Threading.Tasks;
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Resources;
using GalraVo.Services.Database;
using GalraVo.ViewModels.Login;
using Prism;
using Prism.Ioc;
using Prism.Navigation;
using Prism.Plugin.Popups;
using Prism.Services;
using Xamarin.Forms;

namespace GalraVo.Helpers
{
    public class ErrorCodeHelper
    {
        public static bool IsAppearingDialog;
        public static bool IsAppearingChangePwFirst;

        /// <summary>
        /// The returned task completes once the work is queued on the main thread, so awaiting it
        /// does not wait for the alert or navigation.
        /// </summary>
        public static async Task ExecuteErrorLoseSession(INavigationService navigationService)
        {
            // On iOS, when App.IsViewChartStockDetail is set, the flag is cleared and portrait
            // orientation is forced before any dialog appears.
            if (Device.RuntimePlatform == "iOS" && App.IsViewChartStockDetail)
            {
                App.IsViewChartStockDetail = false;
                DependencyService.Get<IOrientationHandler>().ForcePortrait();
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                // The current view model is deactivated first, even when one of the checks below
                // then stops the flow.
                if ((Application.Current as App)?.Vm != null && (Application.Current as App)?.Vm is IActiveAware)
                    (((Application.Current as App)?.Vm as IActiveAware)).IsActive = false;
                var currentApp = Application.Current as App;
                // No dialog appears while a login is in progress, while another session dialog is
                // open or while LoginPageViewModel reports the login page as appearing.
                if (currentApp != null && currentApp.IsStatusLogin)
                    return;

                if (IsAppearingDialog)
                {
                    return;
                }

                if (LoginPageViewModel.IsAppearingLogin)
                {
                    return;
                }

                IsAppearingDialog = true;
                var app = (Application.Current as App);
                if (app != null)
                {
                    // The OK button returns true and the other button false; the choice is passed
                    // on to LoginPage as IsSessionExpired.
                    var resultChoice = await app.Container.Resolve<IPageDialogService>().DisplayAlertAsync(AppResources._1004, AppResources._1005, "OK", AppResources._1130);

                    // If ShovelHelper.IsShowPopupShovel is set once the alert closes, the flow
                    // ends without clearing popups or navigating.
                    if (ShovelHelper.IsShowPopupShovel)
                    {
                        IsAppearingDialog = false;
                        return;
                    }

                    // Open popups are cleared before LoginPage is shown.
                    await navigationService.ClearPopupStackAsync();

                    if (resultChoice)
                    {
                        var navigationParameters = new NavigationParameters
                        {
                            { "IsSessionExpired",true }
                        };

                        await navigationService.NavigateAsync("LoginPage", navigationParameters, animated: true);
                    }
                    else
                    {
                        var navigationParameters = new NavigationParameters
                        {
                            { "IsSessionExpired",false }
                        };
                        await navigationService.NavigateAsync("LoginPage", navigationParameters, animated: true);
                    }

                    IsAppearingDialog = false;
                }
            });
        }

        /// <summary>
        /// Also queued on the main thread without waiting. IsAppearingChangePwFirst is set and
        /// nothing in this class clears it, so after the first call every later call returns at
        /// once.
        /// </summary>
        public static async Task ExecuteChangePassWordFirst(INavigationService navigationService)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {

                if (IsAppearingChangePwFirst)
                {
                    return;
                }

                IsAppearingChangePwFirst = true;
                var app = (Application.Current as App);
                if (app == null)
                {
                    return;
                }

                await app.Container.Resolve<IPageDialogService>().DisplayAlertAsync(AppResources._1006, AppResources._1007, "OK");

              
                await navigationService.NavigateAsync("ChangePassFirstPage2", animated: true);
            });
        }

        /// <summary>
        /// Uses the stored Language setting, or Vietnamese when none is saved. A missing error
        /// record gives the resource text _1008, Vietnamese gets ErrorMessageVn, and any other
        /// language gets ErrorMessageEn.
        /// </summary>
        public static async Task<string> GetErrorMessage(long errorId)
        {
            var app = (Application.Current as App);
            var databaseService = app.Container.Resolve<IDatabaseService>();
            var propertyService = app.Container.Resolve<IPropertyService>();
            var language = propertyService.Exists("Language")
                           ? propertyService.GetValueAsync<int>("Language")
                           : AppSettings.LanguageVI.Id;
            var errorCodeDto = await databaseService.GetItemErrorCodeFuture(errorId);
            if (errorCodeDto == null)
                return AppResources._1008;
            if (language == AppSettings.LanguageVI.Id)
                return errorCodeDto.ErrorMessageVn;
            return errorCodeDto.ErrorMessageEn;
        }
        /// <summary>
        /// Same lookup as GetErrorMessage, but it reads the record through GetItemErrorCodeTrading
        /// and returns its ErrorMessage_VN or ErrorMessage_EN field.
        /// </summary>
        public static async Task<string> GetErrorMessageTrading(long errorId)
        {
            var app = (Application.Current as App);
            var databaseService = app.Container.Resolve<IDatabaseService>();
            var propertyService = app.Container.Resolve<IPropertyService>();
            var language = propertyService.Exists("Language")
                           ? propertyService.GetValueAsync<int>("Language")
                           : AppSettings.LanguageVI.Id;
            var errorCodeDto = await databaseService.GetItemErrorCodeTrading(errorId);
            if (errorCodeDto == null)
                return AppResources._1008;
            if (language == AppSettings.LanguageVI.Id)
                return errorCodeDto.ErrorMessage_VN;
            return errorCodeDto.ErrorMessage_EN;
        }
    }
}
