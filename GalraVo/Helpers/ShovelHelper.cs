/*
 * Shows the update-system popup for an UpdateSystemModel, using the static IsShowPopupShovel flag
 * so that only one is shown at a time.
 */
using System;
using System.Threading.Tasks;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Models;
using Prism.Navigation;
using Xamarin.Forms;

namespace GalraVo.Helpers
{
    public class ShovelHelper
    {
        public static bool IsShowPopupShovel = false;


        public static async Task DisplayPopupShovel(INavigationService navigationService, UpdateSystemModel obj)
        {
            if (obj == null)
            {
                return;
            }

            if (IsShowPopupShovel)
            {
                return;
            }

            // The flag stays set while the popup is open, and only HideDisplayPopupShovel clears
            // it after that. For any status other than Update, the flag is reset at the end and
            // nothing is shown.
            IsShowPopupShovel = true;
            if (obj.FUStatus == UpdateSystemStatus.Update)
            {
                // Clears open popups first so the update popup does not stack on another; the
                // model is passed under TradingConstants.UpdateSystemPopup.
                await navigationService.ClearPopupStackAsync();
                NavigationParameters navigationParameters = new NavigationParameters();
                navigationParameters.Add(TradingConstants.UpdateSystemPopup, obj);
                await navigationService.NavigateAsync("UpdateSystemPopupPage", navigationParameters);
                return;
            }

            IsShowPopupShovel = false;
        }

        public static async void HideDisplayPopupShovel(INavigationService navigationService)
        {
            await navigationService.ClearPopupStackAsync();
            IsShowPopupShovel = false;
        }
    }
}
