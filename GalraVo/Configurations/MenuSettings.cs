/*
 * Builds the side menu as a fresh list of MainPageViewModel.MenuItem objects. Each item gets an
 * id, a title read from AppResources, an embedded SVG resource path for its icon, and a navigation
 * string. Entries with no icon and no path (ids 0, 1, 8 and 14) carry only a title. Item 13 puts
 * its targets in two SubMenuItem children instead of its own path. Titles are read when the method
 * runs, so the text reflects AppResources at call time.
 */
using System;
using System.Collections.Generic;
using GalraVo.Core;
using GalraVo.Resources;
using GalraVo.ViewModels.Home;
using Xamarin.Forms;

namespace GalraVo.Configurations
{
    public static class MenuSettings
    {
        /// <summary>
        /// List order, not id, gives each item's position in the result. The ids run 0, 1, 2, 3, 6,
        /// 7, 8, 9, 13, 12, 10, then 14 to 20, with 4, 5 and 11 unused, so look items up by Id
        /// rather than by index.
        /// </summary>
        internal static List<MainPageViewModel.MenuItem> GetGroupItemMenusList(ITranslateService _translateService)
        {
            // Most navigation strings start with NavigationPage/, and some pass a selectedTab
            // query, but items 7, 17 and 19 use EZTRADING, CONTACT and GuidePage, so whatever
            // handles a tap must accept these too. The priceboard path is chosen per platform. On
            // iOS it becomes /NavigationPage/WatchlistPage?X=False, with a leading slash, and
            // elsewhere it is NavigationPage/WatchlistPage?X=False, where X is
            // AppConstants.ParameterConstant.OverviewToWatchlist.
            var groupItemMenus = new List<MainPageViewModel.MenuItem> {
                    new MainPageViewModel.MenuItem(0, AppResources._1000, "", "", "", new List<MainPageViewModel.SubMenuItem>())
                    {
                        // Only the first entry, id 0, turns on ShowIconFavorit, and item 10 is the
                        // only one given a DescriptionRule.
                        ShowIconFavorit = true
                    },
                    /// market index ///
                    new MainPageViewModel.MenuItem(1,AppResources._1018 , "", "", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// Overview ///
                    new MainPageViewModel.MenuItem(2, AppResources._1019, "resource://GalraVo.Resources.Svg.icon_menu_overview.svg", "NavigationPage/MainContentPage?selectedTab=OverviewPage", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// Pricerboard ///
                    new MainPageViewModel.MenuItem(3, AppResources._1020 , "resource://GalraVo.Resources.Svg.icon_menu_priceboard.svg", (Device.RuntimePlatform.Equals(Device.iOS) ? "/NavigationPage/" : "NavigationPage/") + "WatchlistPage?" + AppConstants.ParameterConstant.OverviewToWatchlist +"=False", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// charts ///
                    new MainPageViewModel.MenuItem(6, AppResources._1021, "resource://GalraVo.Resources.Svg.icon_menu_charts.svg", "NavigationPage/ChartsPage", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// Change Lorbetia App
                     new MainPageViewModel.MenuItem(7, AppResources._1258, "resource://GalraVo.Resources.Svg.icon_change_app_menu.svg", "EZTRADING", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// eztrade ///
                    new MainPageViewModel.MenuItem(8,  AppResources._1022, "", "", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// add order /// 
                    new MainPageViewModel.MenuItem(9,  AppResources._1023, "resource://GalraVo.Resources.Svg.icon_menu_placeorder.svg", "NavigationPage/MainContentPage?selectedTab=PlaceOrderPage", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// order history ///
                    new MainPageViewModel.MenuItem(13, AppResources._1024, "resource://GalraVo.Resources.Svg.icon_menu_tradingreport.svg", "", "", new List<MainPageViewModel.SubMenuItem>()
                    {
                        new MainPageViewModel.SubMenuItem()
                        {
                            // Item 13 leaves its own path empty; its two sub-items, titled from
                            // AppResources, point at TodayOrdersPage and OrderHistoryPage.
                            TitleItem = AppResources._1025,
                            NavigationPath = "NavigationPage/TodayOrdersPage"
                        },
                        new MainPageViewModel.SubMenuItem()
                        {
                            TitleItem = AppResources._1131,
                            NavigationPath = "NavigationPage/OrderHistoryPage"
                        }
                    }),
                    /// account management///
                    new MainPageViewModel.MenuItem(12, AppResources._1017, "resource://GalraVo.Resources.Svg.icon_menu_account_management.svg", "NavigationPage/MainContentPage?selectedTab=AccountManagementPage", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// Deposit/Withdrawal ///
                    new MainPageViewModel.MenuItem(10, AppResources._1014, "resource://GalraVo.Resources.Svg.icon_menu_transfer.svg", "NavigationPage/MainContentPage?selectedTab=TransfersPage", "", new List<MainPageViewModel.SubMenuItem>())
                    {
                        DescriptionRule = AppResources._1002
                    },
                    /// Notification ///
                    new MainPageViewModel.MenuItem(14, AppResources._1010, "", "", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// Notification Center ///
                    new MainPageViewModel.MenuItem(15, AppResources._10011, "resource://GalraVo.Resources.Svg.icon_notifications.svg", "NavigationPage/NotiPage", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// Change passowrd ///
                    new MainPageViewModel.MenuItem(16, AppResources._1426, "resource://GalraVo.Resources.Svg.icon_change_password.svg", "NavigationPage/SettingPassWordPage", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// contact us //
                    new MainPageViewModel.MenuItem(17, AppResources._1009, "resource://GalraVo.Resources.Svg.icon_menu_contactus.svg", "CONTACT", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// feedback //
                    new MainPageViewModel.MenuItem(18, AppResources._1011, "resource://GalraVo.Resources.Svg.icon_menu_feedback.svg", "NavigationPage/FeedbackPage", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// user guide ///
                    new MainPageViewModel.MenuItem(19, AppResources._1012, "resource://GalraVo.Resources.Svg.icon_menu_userguide.svg", "GuidePage", "", new List<MainPageViewModel.SubMenuItem>()),
                    /// Setting////
                    new MainPageViewModel.MenuItem(20, AppResources._1013, "resource://GalraVo.Resources.Svg.icon_menu_settings.svg", "NavigationPage/SettingPage", "", new List<MainPageViewModel.SubMenuItem>()),
            };
            // A new list and new items are built on each call, so a caller can change them without
            // affecting later calls.
            return groupItemMenus;
        }
    }
}
