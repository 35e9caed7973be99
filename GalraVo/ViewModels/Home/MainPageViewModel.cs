/*
 * Drives the home screen's grouped menu. On a one-shot two-second timer it builds the menu list
 * from MenuSettings, drops groups and sub-items whose product rule CheckServiceHelper does not
 * report as Register, and orders the list so the user's favourite group IDs come first. Favourites
 * are kept as a space-separated ID string in _indexFavorite and saved under
 * AppSettings.MenuFavorite. That string is read again each time the menu is re-sorted or edit mode
 * is entered. Assigning GroupItemMenusList triggers GetCount, which attaches the notification
 * counts to one group. The view model also handles logout, opening the contact-centre dialer and
 * navigating from menu taps.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Resources;
using GalraVo.Services.Account;
using Prism.Commands;
using Prism.Mvvm;
using Prism.Navigation;
using Prism.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;
using GalraVo.DependencyServices;
using ImTools;
using System.Threading.Tasks;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Services.Notification;

namespace GalraVo.ViewModels.Home
{
    public class MainPageViewModel : ViewModelBase
    {
        private CountNotiModel _countNoti;
        private readonly INavigationService _navigationService;
        private readonly IAccountService _accountService;
        private readonly IPageDialogService _pageDialogService;
        private readonly IPropertyService _propertyService;
        public readonly ITranslateService _translateService;
        private bool _isDisplayContactPopup;
        private readonly INotificationService _notificationService;
        /// <summary>
        /// Reads the stored session token synchronously through the property service.
        /// </summary>
        private string SessionNo => _propertyService.GetValueAsync<string>("SessionToken");

        /// <summary>
        /// Returns an empty string rather than null when no client code has been stored, so
        /// bindings always get a string.
        /// </summary>
        public string ClientCode
        {
            get
            {
                if (_propertyService.Exists("ClientCode"))
                {
                    return _propertyService.GetValueAsync<string>("ClientCode");
                }
                return "";
            }
        }

        public string ClientName
        {
            get
            {
                if (_propertyService.Exists("ClientName"))
                {
                    return _propertyService.GetValueAsync<string>("ClientName");
                }
                return "";
            }
        }

        /// <summary>
        /// Always uses the entry at index 3 of AppSettings.ContactCenters. CallCenter dials its
        /// ContactNumber.
        /// </summary>
        public ContactCenter ContactCenter { get => AppSettings.ContactCenters[3]; }

        public bool IsDisplayContactPopup
        {
            get => _isDisplayContactPopup;
            set => SetProperty(ref _isDisplayContactPopup, value);
        }

        public DelegateCommand LogoutCommand { get; set; }
        public DelegateCommand<string> NavigationCommand { get; private set; }
        public DelegateCommand<string> NavigateToUrlCommand { get; private set; }

        /// <summary>
        /// Each read of this property builds a new DelegateCommand wrapping CallCenter.
        /// </summary>
        public DelegateCommand CallCenterCommand
        {
            get { return new DelegateCommand(CallCenter); }
        }

        
        /// <summary>
        /// Backing field for GroupItemMenusList. It stays null until the delayed first SortMenu
        /// runs.
        /// </summary>
        private List<MenuItem> _groupItemMenus;

        public ICommand SetMenuCommand { get; set; }
        public ICommand SelectFavoriteCommand { get; set; }
        public ICommand NavigationWebViewCommand { get; set; }

        private bool _isSetMenu;
        public bool IsSetMenu
        {
            get => _isSetMenu;
            set => SetProperty(ref _isSetMenu, value);
        }

        public MainPageViewModel(INavigationService navigationService
            , IAccountService accountService
            , IPageDialogService pageDialogService
            , IPropertyService propertyService
            , ITranslateService translateService
            , INotificationService notificationService) : base(navigationService)
        {
            _navigationService = navigationService;
            _accountService = accountService;
            _pageDialogService = pageDialogService;
            _propertyService = propertyService;
            _translateService = translateService;
            _notificationService = notificationService;
            // The lambda awaits Logout, so the confirmation dialog and the storage cleanup run in
            // order.
            LogoutCommand = new DelegateCommand(async () =>
            {
                await Logout();
            });
            NavigationCommand = new DelegateCommand<string>(async (page) =>
            {
                await NavigateAsync(page);
            });
            // Declared but never assigned, so a binding to it did nothing: opens the URL in the
            // browser.
            NavigateToUrlCommand = new DelegateCommand<string>((url) =>
            {
                if (!string.IsNullOrEmpty(url))
                {
                    Device.OpenUri(new Uri(url));
                }
            });
            SetMenuCommand = new DelegateCommand(async () =>
            {
                await SetMenu();
            });
            // Bound with a MenuItem argument. It toggles that group's ID in the favourite string
            // and saves the string.
            SelectFavoriteCommand = new DelegateCommand<MenuItem>(SetFavorite);
            NavigationWebViewCommand = new DelegateCommand(NavigationWebViewExecute);
            // Starts with an empty favourite string. SetFavorite depends on this if it runs before
            // SortMenu or SetMenu has loaded the stored value.
            _indexFavorite = "";

            // The timer fires once after two seconds. The callback returns false, which stops the
            // timer from repeating. The menu build is then posted to the main thread, so
            // ExpandMenuCommand and GroupItemMenusList are unset until then.
            Device.StartTimer(TimeSpan.FromMilliseconds(2000), () =>
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await InitialMarginMenu();
                });
                return false;
            });
        }
        
        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);

            // The menu is rebuilt here only when the caller passes the RefreshPageAfterLostSession
            // key. Otherwise the list built by the delayed timer is kept.
            if (parameters.ContainsKey(AppSettings.RefreshPageAfterLostSession))
            {
                await SortMenu();
            }
            // Notification counts are refreshed on every arrival at the page, even when the menu
            // is not rebuilt.
            GetCount();
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            // Broadcasts "DisposeChart" with the App instance as sender, so any subscriber can
            // release chart resources when this page is left.
            MessagingCenter.Send((App)Application.Current, "DisposeChart");
        }

        /// <summary>
        /// Pushes AccountInfoPage wrapped in a new NavigationPage.
        /// </summary>
        private async void NavigationWebViewExecute()
        {
            await NavigationService.NavigateAsync("NavigationPage/AccountInfoPage");
        }

        public async void NavigationChartExecute(INavigationParameters param)
        {
            await NavigationService.NavigateAsync("NavigationPage/ChartsPage",param);
        }
        
        public async Task NavigateAsync(string page)
        {
            await this._navigationService.NavigateAsync(page);
        }

        #region Call
        /// <summary>
        /// Flips the popup flag and returns the new value. For example, false becomes true and true
        /// is returned.
        /// </summary>
        public bool DisplayContactPopup()
        {
            if (IsDisplayContactPopup)
            {
                IsDisplayContactPopup = false;
            }
            else
            {
                IsDisplayContactPopup = true;
            }
            return IsDisplayContactPopup;
        }

        /// <summary>
        /// The popup is hidden before dialing. Any exception from PhoneDialer, such as a device
        /// without dialing support, is sent to CrashesHelper and not rethrown.
        /// </summary>
        private void CallCenter()
        {
            try
            {
                IsDisplayContactPopup = false;
                PhoneDialer.Open(ContactCenter.ContactNumber);
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }
        #endregion
       
        /// <summary>
        /// Only runs after the user confirms. The saved client code is kept only when "remember
        /// login" is on; the stored password is removed either way.
        /// </summary>
        private async Task Logout()
        {
            if (await _pageDialogService.DisplayAlertAsync(AppResources.Title_Info, AppResources.Logout_Content, AppResources.Logout_Confirm, AppResources.Logout_Cancel))
            {
                // The storage removals run on a background task and finish with
                // SavePropertiesAsync before any navigation starts.
                await Task.Run(async () =>
                {
                    if (!_propertyService.GetValueAsync<bool>("RememberLogin"))
                    {
                        _propertyService.Remove("ClientCode");
                    }
                    SecureStorage.Remove(AppConstants.AccountConstants.Password);

                    DependencyService.Get<ICredentialsService>().DeleteDatacheckSession();
                    _propertyService.Remove("ClientName");
                    _propertyService.Remove("SessionToken");
                    _propertyService.Remove(AppSettings.MenuFavorite);
                    await _propertyService.SavePropertiesAsync();
                }
                );
                // Clears the first-login flag on the shared notification count helper so the next
                // login is treated afresh.
                CountNotificationHelper.GetInstance().IsFirstLoginApp = false;
                await _notificationService.UpdateDeviceID(null);
                NavigationParameters parameters = new NavigationParameters();
                parameters.Add("IsLogOut", true);
                // The absolute "/LoginPage" path replaces the whole navigation stack.
                // IsLogOut=true tells the login page it was reached by logging out.
                await _navigationService.NavigateAsync($"/LoginPage", parameters);
                // The token must be read from secure storage before the removal two lines below,
                // because LogOut needs it.
                var sessionNo = await SecureStorage.GetAsync(AppConstants.AccountConstants.SessionToken);
                await _accountService.LogOut(sessionNo, "");
                SecureStorage.Remove(AppConstants.AccountConstants.SessionToken);
                SecureStorage.Remove(AppConstants.AccountConstants.Jwt);
            }
        }

        /// <summary>
        /// One top-level menu group. It exposes up to six sub-items through fixed slots (SubMenu_1
        /// to SubMenu_6 with IsShowSub_1 to IsShowSub_6) so the XAML can bind each slot directly.
        /// </summary>
        public class MenuItem : BindableBase
        {
            public long IdItem { get; set; }
            public TabNumber NumberTab { get; set; }
            public string TitleTab { get; set; }

            public MenuItem(long idItem, string titleTab, string icon, string path, string rule, List<SubMenuItem> subItemMenus)
            {
                IdItem = idItem;
                TitleTab = titleTab;
                Icon = icon;
                PathNavigation = path;
                Rule = rule;
                // Fills the slots in list order. Items after the sixth go into no slot and can be
                // read only through MSubItemMenus. Slots beyond the list's count keep their
                // default null or false values.
                for (int i = 0; i < subItemMenus.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                            SubMenu_1 = subItemMenus[i];
                            IsShowSub_1 = true;
                            break;
                        case 1:
                            SubMenu_2 = subItemMenus[i];
                            IsShowSub_2 = true;
                            break;
                        case 2:
                            SubMenu_3 = subItemMenus[i];
                            IsShowSub_3 = true;
                            break;
                        case 3:
                            SubMenu_4 = subItemMenus[i];
                            IsShowSub_4 = true;
                            break;
                        case 4:
                            SubMenu_5 = subItemMenus[i];
                            IsShowSub_5 = true;
                            break;
                        case 5:
                            SubMenu_6 = subItemMenus[i];
                            IsShowSub_6 = true;
                            break;
                    }
                }
                MSubItemMenus = subItemMenus;
                // Sets the visibility and status flags from the icon and the first slot. It must
                // run after the slots are filled.
                CalculatorProperty();

            }

            /// <summary>
            /// Refills the slots from a filtered list and clears the ones left over. For example, a
            /// list of two sets slots 1 and 2 and resets slots 3 to 6 to null and hidden.
            /// </summary>
            public void SetSubMenu(List<SubMenuItem> subItemMenus)
            {
                for (int i = 0; i < subItemMenus.Count; i++)
                {
                    switch (i)
                    {
                        case 0:
                            SubMenu_1 = subItemMenus[i];
                            IsShowSub_1 = true;
                            break;
                        case 1:
                            SubMenu_2 = subItemMenus[i];
                            IsShowSub_2 = true;
                            break;
                        case 2:
                            SubMenu_3 = subItemMenus[i];
                            IsShowSub_3 = true;
                            break;
                        case 3:
                            SubMenu_4 = subItemMenus[i];
                            IsShowSub_4 = true;
                            break;
                        case 4:
                            SubMenu_5 = subItemMenus[i];
                            IsShowSub_5 = true;
                            break;
                        case 5:
                            SubMenu_6 = subItemMenus[i];
                            IsShowSub_6 = true;
                            break;
                    }
                }

                for (int i = subItemMenus.Count; i < 6; i++)
                {
                    switch (i)
                    {
                        case 0:
                            SubMenu_1 = null;
                            IsShowSub_1 = false;
                            break;
                        case 1:
                            SubMenu_2 = null;
                            IsShowSub_2 = false;
                            break;
                        case 2:
                            SubMenu_3 = null;
                            IsShowSub_3 = false;
                            break;
                        case 3:
                            SubMenu_4 = null;
                            IsShowSub_4 = false;
                            break;
                        case 4:
                            SubMenu_5 = null;
                            IsShowSub_5 = false;
                            break;
                        case 5:
                            SubMenu_6 = null;
                            IsShowSub_6 = false;
                            break;
                    }
                }
                MSubItemMenus = subItemMenus;
                CalculatorProperty();
            }
            /// <summary>
            /// The full sub-item list. FilterMenuProduct reads it to decide whether a group still
            /// has sub-items after filtering.
            /// </summary>
            public List<SubMenuItem> MSubItemMenus { get; set; }

            /// <summary>
            /// These slot properties are plain auto-properties and raise no change notification. A
            /// view sees new values only when it reads the item again.
            /// </summary>
            public bool IsShowSub_1 { get; set; }
            public bool IsShowSub_2 { get; set; }
            public bool IsShowSub_3 { get; set; }
            public bool IsShowSub_4 { get; set; }
            public bool IsShowSub_5 { get; set; }
            public bool IsShowSub_6 { get; set; }
            public SubMenuItem SubMenu_1 { get; set; }
            public SubMenuItem SubMenu_2 { get; set; }
            public SubMenuItem SubMenu_3 { get; set; }
            public SubMenuItem SubMenu_4 { get; set; }
            public SubMenuItem SubMenu_5 { get; set; }
            public SubMenuItem SubMenu_6 { get; set; }
            public bool IsSetMenu { get; set; }

            /// <summary>
            /// Computed from Expanded. The Expanded setter raises the change for this property, so
            /// the arrow icon follows the expand state.
            /// </summary>
            public string StateIcon
            {
                get
                {
                    if (Expanded)
                        return "resource://GalraVo.Resources.Svg.icon_arrow_up.svg";
                    return "resource://GalraVo.Resources.Svg.icon_arrow_down.svg";
                }
            }

            public string FavoriteIcon
            {
                get
                {
                    if (IsFavorite)
                        return "resource://GalraVo.Resources.Svg.icon_star_green.svg";
                    return "resource://GalraVo.Resources.Svg.icon_star_gray.svg";
                }
            }

            private bool _isFavorite;
            /// <summary>
            /// Raising the FavoriteIcon change lets the star image switch between green and gray
            /// together with the flag.
            /// </summary>
            public bool IsFavorite
            {
                get => _isFavorite;
                set
                {
                    SetProperty(ref _isFavorite, value);
                    RaisePropertyChanged(nameof(FavoriteIcon));
                }
            }

            private bool _isShowStatus;
            public bool IsShowStatus { get => _isShowStatus; set => SetProperty(ref _isShowStatus, value); }

            private string _countNotion;

            private string _icon;
            /// <summary>
            /// A null icon is returned as an empty string. This lets CalculatorProperty call
            /// Icon.Equals("") without a null check.
            /// </summary>
            public string Icon
            {
                get
                {
                    if (_icon == null)
                        return "";
                    return _icon;
                }
                set => SetProperty(ref _icon, value);
            }

            private CountNotiModel _countNoti;

            public CountNotiModel CountNoti
            {
                get => _countNoti;
                set => SetProperty(ref _countNoti, value);
            }

            private List<string> _subItemMenus;
            public List<string> SubItemMenus { get => _subItemMenus; set => SetProperty(ref _subItemMenus, value); }

            public string PathNavigation { get; set; }
            /// <summary>
            /// Resets the status and expand state. Groups without an icon are hidden. A shown group
            /// gets its status indicator only when its first sub-item slot is filled.
            /// </summary>
            public void CalculatorProperty()
            {
                IsShowStatus = false;
                Expanded = false;
                if (Icon.Equals(""))
                {
                    IsShow = false;
                }
                else
                {
                    IsShow = true;
                    if (SubMenu_1 != null)
                    {
                        IsShowStatus = true;
                    }
                }
            }
            private bool _isShow;
            public bool IsShow
            {
                get
                {
                    return _isShow;
                }
                set
                {
                    SetProperty(ref _isShow, value);
                }
            }

            private bool _expanded;
            public bool Expanded
            {
                get => _expanded;
                set
                {
                    SetProperty(ref _expanded, value);
                    RaisePropertyChanged(nameof(StateIcon));
                }
            }

            public bool ShowIconFavorit { get; set; }

            public string Rule { get; set; }

            public string DescriptionRule { get; set; }
        }

        /// <summary>
        /// A leaf menu entry. If ListRule holds any rules, its check result replaces the result for
        /// the single Rule when deciding whether the entry is allowed.
        /// </summary>
        public class SubMenuItem
        {
            public string TitleTab { get; set; }
            public string TitleItem { get; set; }
            public bool IsFavorite { get; set; }
            public List<string> ListRule { get; set; }
            public string Rule { get; set; }
            public string NavigationPath { get; set; }
            public string DescriptionRule { get; set; }

            public SubMenuItem() { }
        }

        public enum TabNumber
        {
            Favorite,
            Market,
            Trading,
            Help
        }

        /// <summary>
        /// Assigned only in InitialMarginMenu, so it is null until the delayed timer has run.
        /// </summary>
        public ICommand ExpandMenuCommand { get; set; }

        private async Task InitialMarginMenu()
        {
            ExpandMenuCommand = new DelegateCommand<SubMenuItem>(SelectedSubExe);
            await SortMenu();
        }

        /// <summary>
        /// Navigates to a sub-item's path once its product check passes. UnRegister shows the
        /// entry's DescriptionRule in an alert. LostData returns without a message. Entries with no
        /// Rule navigate directly.
        /// </summary>
        public async void SelectedSubExe(SubMenuItem item)
        {
            if (item != null && !item.NavigationPath.Equals("") && !string.IsNullOrEmpty(item.NavigationPath))
            {
                if (!string.IsNullOrEmpty(item.Rule))
                {
                    var checkV = await CheckServiceHelper.Check(item.Rule);
                    // When ListRule is non-empty, its combined check overrides the result for the
                    // single Rule obtained just above.
                    if (item.ListRule != null && item.ListRule.Any())
                    {
                        checkV = await CheckServiceHelper.Check(item.ListRule);
                    }
                    if (checkV == CheckServiceHelper.CheckProductRegister.UnRegister)
                    {
                        await _pageDialogService.DisplayAlertAsync(AppResources.Title_Info, item.DescriptionRule,
                            "OK");
                        return;
                    }
                    if (checkV == CheckServiceHelper.CheckProductRegister.LostData)
                    {
                        return;
                    }
                }
                await NavigateAsync(item.NavigationPath);
            }

        }
        /// <summary>
        /// Handles a tap on a top-level group. The path "GuidePage" opens an external web page in
        /// the browser instead of navigating inside the app. Other paths go through the same
        /// single-Rule check as sub-items, without ListRule.
        /// </summary>
        public async void SelectedExe(MenuItem group)
        {
            if (group != null)
            {
                if (group.PathNavigation.Equals("GuidePage"))
                {
                    Device.OpenUri(new Uri("https://www.broker.example/support/futures-trading/user-guide/"));
                }
                else if (!group.PathNavigation.Equals("") && !string.IsNullOrEmpty(group.PathNavigation))
                {

                    if (!string.IsNullOrEmpty(group.Rule))
                    {
                        var checkV = await CheckServiceHelper.Check(group.Rule);
                        if (checkV == CheckServiceHelper.CheckProductRegister.UnRegister)
                        {
                            await _pageDialogService.DisplayAlertAsync(AppResources.Title_Info,
                                group.DescriptionRule, "OK");
                            return;
                        }
                        if (checkV == CheckServiceHelper.CheckProductRegister.LostData)
                        {
                            return;
                        }
                    }
                    await NavigateAsync(group.PathNavigation);
                }
            }
        }

        /// <summary>
        /// Builds the ordered menu. With stored favourites, the first filtered entry stays at the
        /// top, the favourites follow in their stored order, and the remaining groups follow in
        /// their original order. For example, stored "7 3" and filtered IDs [1,3,5,7] give
        /// [1,7,3,5]. Without favourites, the first entry is dropped before filtering.
        /// </summary>
        private async Task SortMenu()
        {
            var listMenu = new List<MenuItem>();
            _indexFavorite = _propertyService.GetValueAsync<string>(AppSettings.MenuFavorite);
            if (!string.IsNullOrEmpty(_indexFavorite))
            {
                var groupItemMenus = MenuSettings.GetGroupItemMenusList(_translateService);
                groupItemMenus = await FilterMenuProduct(groupItemMenus);
                // In this branch the first entry is removed after filtering and put at the head of
                // the result. The else branch removes it before filtering and discards it.
                listMenu.Add(groupItemMenus[0]);
                groupItemMenus.RemoveAt(0);
                var listIndex = ConvertToArrayLong(_indexFavorite);
                foreach (var item in listIndex)
                {
                    var item1 = item;
                    // IDs are compared as strings. A stored ID with no matching group is skipped,
                    // and each group can be moved once at most because it is removed after being
                    // matched.
                    var newI = groupItemMenus.Where(x => (x.IdItem.ToString() ?? "") == item1);
                    if (newI.Any())
                    {
                        listMenu.Add(newI.First());
                        groupItemMenus.Remove(newI.First());
                    }
                }

                foreach (var item in groupItemMenus)
                {
                    listMenu.Add(item);
                }
                GroupItemMenusList = listMenu;
            }
            else
            {
                listMenu = MenuSettings.GetGroupItemMenusList(_translateService);
                listMenu.RemoveAt(0);
                listMenu = await FilterMenuProduct(listMenu);
                GroupItemMenusList = listMenu;
            }
        }

        /// <summary>
        /// Toggles the tapped group's ID in _indexFavorite. For example, "3 7" toggled on 3 becomes
        /// "7", and toggled on 9 becomes "3 7 9". The result is saved at once under MenuFavorite.
        /// </summary>
        private async void SetFavorite(MenuItem e)
        {
            var temp = ConvertToArrayLong(_indexFavorite).FindFirst(x => x == (e.IdItem.ToString() ?? ""));
            if (temp != null)
            {
                DeleteItemArray(temp);
                e.IsFavorite = false;
            }
            else
            {
                AddItemArray(e.IdItem.ToString() ?? "");
                e.IsFavorite = true;
            }

            _propertyService.SetValue(AppSettings.MenuFavorite, _indexFavorite);
            await _propertyService.SavePropertiesAsync();
        }

        /// <summary>
        /// Switches menu edit mode. Entering it shows all filtered groups except the first and
        /// marks the stored favourites. Leaving it re-sorts the list so the new favourites move to
        /// the top.
        /// </summary>
        private async Task SetMenu()
        {
            if (!IsSetMenu)
            {
                List<MenuItem> groupItemMenus = MenuSettings.GetGroupItemMenusList(_translateService);
                groupItemMenus.RemoveAt(0);
                groupItemMenus = await FilterMenuProduct(groupItemMenus);
                _indexFavorite = _propertyService.GetValueAsync<string>(AppSettings.MenuFavorite);
                var listFavorite = new List<string>();
                if (!string.IsNullOrEmpty(_indexFavorite))
                {
                    listFavorite = ConvertToArrayLong(_indexFavorite);
                }

                foreach (var item in groupItemMenus)
                {
                    // Groups without an icon are left as they are. CalculatorProperty has already
                    // hidden them.
                    if (string.IsNullOrEmpty(item.Icon)) continue;

                    item.IsShowStatus = false;
                    // The per-item IsSetMenu flag is set, but it does not raise change
                    // notification.
                    item.IsSetMenu = true;
                    foreach (var itemFavorite in listFavorite)
                    {
                        if (itemFavorite == (item.IdItem.ToString() ?? ""))
                        {
                            item.IsFavorite = true;
                        }
                    }
                }
                IsSetMenu = true;
                // Assigning the list also triggers GetCount, through the SetProperty callback,
                // when the list instance changes.
                GroupItemMenusList = groupItemMenus;
            }
            else
            {
                await SortMenu();
                IsSetMenu = false;
            }
        }

        /// <summary>
        /// Keeps groups whose product rule checks as Register, and groups that have no rule. A
        /// group that had sub-items is dropped when none of them survive FilterSubMenuProduct. The
        /// checks are awaited one after another, in list order.
        /// </summary>
        private async Task<List<MenuItem>> FilterMenuProduct(List<MenuItem> list)
        {
            var listFilter = new List<MenuItem>();
            foreach (var item in list)
            {
                if (item.MSubItemMenus != null && item.MSubItemMenus.Any())
                {
                    var subMenuList = await FilterSubMenuProduct(item.MSubItemMenus);
                    // SetSubMenu replaces MSubItemMenus with the filtered list, so the emptiness
                    // check below sees the filtered count.
                    item.SetSubMenu(subMenuList);
                    if (!item.MSubItemMenus.Any())
                    {
                        continue;
                    }
                }
                if (!string.IsNullOrEmpty(item.Rule))
                {
                    var checkV = await CheckServiceHelper.Check(item.Rule);
                    if (checkV == CheckServiceHelper.CheckProductRegister.Register)
                    {
                        listFilter.Add(item);
                    }
                }
                else
                {
                    listFilter.Add(item);
                }
            }

            return listFilter;
        }

        /// <summary>
        /// Keeps sub-items with no Rule, and those whose check, using ListRule when it has entries,
        /// returns Register. The input order is kept.
        /// </summary>
        private async Task<List<SubMenuItem>> FilterSubMenuProduct(List<SubMenuItem> list)
        {
            var filterSubMenu = new List<SubMenuItem>();
            foreach (var item in list)
            {
                if (!string.IsNullOrEmpty(item.Rule))
                {
                    var checkV = await CheckServiceHelper.Check(item.Rule);
                    if (item.ListRule != null && item.ListRule.Any())
                    {
                        checkV = await CheckServiceHelper.Check(item.ListRule);
                    }
                    if (checkV == CheckServiceHelper.CheckProductRegister.Register)
                    {
                        filterSubMenu.Add(item);
                    }
                }
                else
                {
                    filterSubMenu.Add(item);
                }
            }
            return filterSubMenu;
        }

        /// <summary>
        /// Splits the favourite string on single spaces into string IDs. A null input gives an
        /// empty list.
        /// </summary>
        private List<string> ConvertToArrayLong(string array)
        {
            return array?.Split(' ').ToList() ?? new List<string>();
        }

        /// <summary>
        /// Space-separated IDs of the favourite groups, in the order they were added. It is loaded
        /// from and saved to AppSettings.MenuFavorite.
        /// </summary>
        private string _indexFavorite;
        /// <summary>
        /// Appends an ID, adding a space separator only when the string already holds IDs.
        /// </summary>
        private void AddItemArray(string item)
        {
            if (string.IsNullOrEmpty(_indexFavorite))
            {
                _indexFavorite = item;
                return;
            }
            _indexFavorite = _indexFavorite + " " + item;
        }

        private void DeleteItemArray(string item)
        {
            if (!string.IsNullOrEmpty(_indexFavorite))
            {
                // The string is trimmed before splitting, so leading or trailing spaces do not
                // produce empty entries.
                string[] arr = _indexFavorite.Trim().Split(' ');

                for (int i = 0; i < arr.Length; i++)
                {
                    if (arr[i] == item)
                    {
                        // ImTools' RemoveAt returns a new array without the element at index i,
                        // and that array replaces arr.
                        arr = arr.RemoveAt(i);
                    }
                }
                string temp = "";
                foreach (var itemArray in arr)
                {
                    temp = temp + " " + itemArray;
                }
                // Rejoining prefixes each ID with a space. The final Trim removes the leading one,
                // so "3 7 9" minus "7" becomes "3 9".
                _indexFavorite = temp.Trim();
            }
        }

        public CountNotiModel CountNoti
        {
            get => _countNoti;
            set => SetProperty(ref _countNoti, value);
        }

        public List<MenuItem> GroupItemMenusList
        {
            get => _groupItemMenus;
            // The GetCount callback runs only when SetProperty sees a different list instance, so
            // the counts are attached to every newly assigned menu.
            set => SetProperty(ref _groupItemMenus, value, GetCount);
        }

        /// <summary>
        /// Copies the shared notification counts into a fresh model, through the ref parameter, and
        /// attaches it to the last group whose IdItem is 15.
        /// </summary>
        public void GetCount()
        {
            var countNotiModel = new CountNotiModel();
            CountNotificationHelper.GetInstance().UpdateCountNoti(ref countNotiModel);
            if (GroupItemMenusList != null && GroupItemMenusList.Any())
            {
                GroupItemMenusList.FindLast(x => x.IdItem == 15).CountNoti = countNotiModel;
            }
        }

        /// <summary>
        /// Tries to open the app at AppConstants.ChangeApp.Url. If the launch reports failure, the
        /// store page opens instead.
        /// </summary>
        public async void ChangeApp()
        {
            bool isLaunched = await DependencyService.Get<IAppHandler>().LaunchApp(AppConstants.ChangeApp.Url);
            if (!isLaunched)
            {
                //App is not installed
                await DependencyService.Get<IAppHandler>().LaunchStore();
            }
        }
    }
}
