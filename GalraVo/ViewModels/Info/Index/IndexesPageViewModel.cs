/*
 * Shows HNX and HSX index lists, lets the user switch each list between change and percent-change
 * columns and between quantity and value columns, and lets the user star indexes into a
 * comma-delimited list stored under "IndexesName". On navigation to the page, InstanceIndex asks
 * the IndexPriceHelper singleton to fetch index data, then GetDataHSX and GetDataHNX build each
 * list, copying the current column toggles and marking starred codes. The star handlers edit
 * _indexNameList, persist it and set App.IsBackToHomeReloadIndex. On leaving,
 * IsRequestUpdateIndexList decides whether to message the home page to reload its watchlist.
 * Tapping one of six fixed index codes opens IndexDetailPage, and repeat taps are blocked until
 * the page is shown again.
 */
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Services.Index;
using GalraVo.Services.PushQuoteService;
using FFImageLoading.Svg.Forms;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Xamarin.Essentials;
using Xamarin.Forms;
using Prism.Services;
using System.Linq;
using System.Windows.Input;

namespace GalraVo.ViewModels.Info.Index
{
    public class IndexesPageViewModel : ViewModelBase
    {
        /// <summary>
        /// Guards InstanceIndex. It is set true before the fetch and reset only if the fetch fails,
        /// so after one success this instance never fetches again.
        /// </summary>
        private bool _isSuccessLoadIndex;
        private readonly INavigationService navigation;

        private readonly IInfoService _infoService;
        private readonly IPropertyService _propertyService;
        private IHoQuoteIndexService _hoQuoteService;
        private IHaQuoteIndexService _haQuoteService;
        private readonly IInfoServiceHO _infoServiceHo;
        private readonly IIndexService _indexService;
        private bool _changeHNXIsVisible;
        private bool _changeHSXIsVisible;
        private bool _quantityHNXIsVisible;
        private bool _quantityHSXIsVisible;
        /// <summary>
        /// Snapshot of the saved index list taken at construction, which IsRequestUpdateIndexList
        /// compares against the current list.
        /// </summary>
        private readonly string _templateCodeListOld;
        /// <summary>
        /// Starred codes as the star handlers write them, upper-cased and wrapped in commas, e.g.
        /// ",VN30,HNX30,"; each star toggle writes it back to the property store.
        /// </summary>
        private string _indexNameList;
        private int _language;
        /// <summary>
        /// Set when a detail page is opened so that further taps are ignored; OnNavigatedTo clears
        /// it when this page is shown again.
        /// </summary>
        private bool _isOpenIndexPage;
       
        private List<IndexModel> _hnxData;
        private List<IndexModel> _hsxData;

        private IPushService _marketService;
        
        private bool isLossDataStock;

        /// <summary>
        /// True unless the snapshot and the current list are both non-empty and equal. An empty
        /// list on either side always counts as a change, so with nothing starred, every exit
        /// triggers the home reload.
        /// </summary>
        public bool IsRequestUpdateIndexList
        {
            get
            {
                if (!string.IsNullOrEmpty(_templateCodeListOld) && !string.IsNullOrEmpty(_indexNameList)
                    && _templateCodeListOld.Equals(_indexNameList))
                {
                    return false;
                }

                return true;
            }
        }
        public List<IndexModel> HnxData
        {
            get => _hnxData;
            set => SetProperty(ref _hnxData, value);
        }

        public List<IndexModel> HsxData
        {
            get => _hsxData;
            set => SetProperty(ref _hsxData, value);
        }

        public DelegateCommand ChangeHNXTabCommand { get; set; }
        public DelegateCommand ChangeHSXTabCommand { get; set; }
        public DelegateCommand QuantityHNXTabCommand { get; set; }
        public DelegateCommand QuantityHSXTabCommand { get; set; }
        public DelegateCommand<object> IndexItemCommand { get; set; }
        public DelegateCommand<object> ItemHnxIndexStarCommand { get; set; }
        public DelegateCommand<object> ItemHsxIndexStarCommand { get; set; }
        /// <summary>
        /// The setter also raises ValueHNXIsVisible because that inverse property has no backing
        /// field and would not notify by itself.
        /// </summary>
        public bool QuantityHNXIsVisible
        {
            get => _quantityHNXIsVisible;
            set
            {
                SetProperty(ref _quantityHNXIsVisible, value);
                RaisePropertyChanged(nameof(ValueHNXIsVisible));
            }
        }

        public bool QuantityHSXIsVisible
        {
            get => _quantityHSXIsVisible;
            set
            {
                SetProperty(ref _quantityHSXIsVisible, value);
                RaisePropertyChanged(nameof(ValueHSXIsVisible));
            }
        }

        /// <summary>
        /// The setter also raises ChangePctHNXIsVisible, the derived inverse, so both columns
        /// update together.
        /// </summary>
        public bool ChangeHNXIsVisible
        {
            get => _changeHNXIsVisible;
            set
            {
                SetProperty(ref _changeHNXIsVisible, value);
                RaisePropertyChanged(nameof(ChangePctHNXIsVisible));
            }

        }

        public bool ChangeHSXIsVisible
        {
            get => _changeHSXIsVisible;
            set
            {
                SetProperty(ref _changeHSXIsVisible, value);
                RaisePropertyChanged(nameof(ChangePctHSXIsVisible));
            }
        }

        /// <summary>
        /// Each Pct and Value flag is the inverse of its toggle, so exactly one column of each pair
        /// is visible per list.
        /// </summary>
        public bool ChangePctHNXIsVisible => !ChangeHNXIsVisible;

        public bool ChangePctHSXIsVisible => !ChangeHSXIsVisible;

        public bool ValueHNXIsVisible => !QuantityHNXIsVisible;

        public bool ValueHSXIsVisible => !QuantityHSXIsVisible;

        /// <summary>
        /// False after a successful fetch, true after a failed one; the early return in
        /// InstanceIndex leaves it unchanged.
        /// </summary>
        public bool IsLossDataStock
        {
            get => isLossDataStock;
            set => SetProperty(ref isLossDataStock, value);
        }

        public ICommand ReloadDataCommand { get; private set; }

        /// <summary>
        /// Starts all four toggles true, so the change and quantity columns show first, then wires
        /// the commands and reads the language and saved indexes from the property store.
        /// </summary>
        public IndexesPageViewModel(INavigationService _navigation, IInfoService infoService, IPropertyService propertyService,
            IHoQuoteIndexService hoQuoteService, IHaQuoteIndexService haQuoteService, IInfoServiceHO infoServiceHo,
            IIndexService indexService, 
            IPushService marketService) : base(_navigation)
        {

            navigation = _navigation;
            _infoService = infoService;
            _propertyService = propertyService;
            _hoQuoteService = hoQuoteService;
            _haQuoteService = haQuoteService;
            _infoServiceHo = infoServiceHo;
            _indexService = indexService;
            _marketService = marketService;
            ChangeHNXIsVisible = true;
            ChangeHSXIsVisible = true;
            QuantityHNXIsVisible = true;
            QuantityHSXIsVisible = true;
            ChangeHNXTabCommand = new DelegateCommand(ChangeHNXTabClick);
            ChangeHSXTabCommand = new DelegateCommand(ChangeHSXTabClick);
            QuantityHNXTabCommand = new DelegateCommand(QuantityHNXTabClick);
            QuantityHSXTabCommand = new DelegateCommand(QuantityHSXTabClick);
            IndexItemCommand = new DelegateCommand<object>(ItemIndexClick);
            ItemHnxIndexStarCommand = new DelegateCommand<object>(ItemHnxIndexStarClick);
            ItemHsxIndexStarCommand = new DelegateCommand<object>(ItemHsxIndexStarClick);
            _language = _propertyService.Exists("Language") ?
                _propertyService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
            // A missing key gives an empty list, which IsRequestUpdateIndexList always treats as
            // changed.
            _indexNameList = _propertyService.Exists("IndexesName") ? _propertyService.GetValueAsync<string>("IndexesName") : "";
            _templateCodeListOld = _indexNameList;
            
            // After any successful load, this command returns at the _isSuccessLoadIndex guard and
            // refetches nothing.
            ReloadDataCommand = new DelegateCommand(async () =>
            {
                await InstanceIndex();
            });
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            // Cleared before loading so that returning from IndexDetailPage re-enables item taps.
            _isOpenIndexPage = false;
            base.OnNavigatedTo(parameters);
            await InstanceIndex().ConfigureAwait(false);
        }

        /// <summary>
        /// Tells the home page to reload, through MessagingCenter and App.IsBackToHomeReloadIndex,
        /// when the starred list may have changed, then drops this instance's timer message
        /// subscriptions.
        /// </summary>
        public override async void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            //Update data
            if (IsRequestUpdateIndexList)
            {
                MessagingCenter.Send(this, GalraVo.Configurations.AppConstants.ParameterConstant.BackToHomeWithReloadWatchlist);
                App.IsBackToHomeReloadIndex = true;
            }
            MessagingCenter.Unsubscribe<App>(this, "ForceStartTimer");
            MessagingCenter.Unsubscribe<App>(this, "ForceStopTimer");
        }
        
        /// <summary>
        /// Returns false without fetching while a load is pending or after one has succeeded.
        /// Otherwise it fetches, builds the HSX list and then the HNX list on success, and returns
        /// the fetch result.
        /// </summary>
        private async Task<bool> InstanceIndex()
        {
            if (_isSuccessLoadIndex)
            {
                return false;
            }
            // Set before the await so a second call made while the fetch is pending returns early
            // instead of starting another fetch.
            _isSuccessLoadIndex = true;
            var result = await IndexPriceHelper.Instance().GetDataIndex();
            
            if (result)
            {
                GetDataHSX();
                GetDataHNX();
            }
            else
            {
                // Reset so that ReloadDataCommand or the next navigation can try the fetch again.
                _isSuccessLoadIndex = false;
            }

            IsLossDataStock = !result;
            return result;
        }
        
        /// <summary>
        /// Whole comma-delimited codes only, so "HNX" in ",HNXINDEX," does not count.
        /// </summary>
        private bool IsSavedIndex(string indexCode)
        {
            // Wrapping both sides in commas also matches the first and last codes; e.g. list
            // ",VN30," becomes ",,VN30,,", which contains ",VN30,".
            return ("," + _indexNameList + ",").Contains("," + indexCode.ToUpper() + ",");
        }

        /// <summary>
        /// Builds a fresh list through IndexPriceHelper, stamps each item with the current HNX
        /// column toggles and its star state, then publishes it through HnxData.
        /// </summary>
        private void GetDataHNX()
        {
            var data = new List<IndexModel>();
            IndexPriceHelper.Instance().InstanceIndexObjectHnx(ref data);
            // The foreach casts every element to IndexDto, so the helper must fill the list with
            // IndexDto instances or the loop throws.
            foreach (IndexDto model in data)
            {
                model.IsVisibleQuantity = QuantityHNXIsVisible;
                model.IsVisibleChange = ChangeHNXIsVisible;
                if (IsSavedIndex(model.IndexCode))
                {
                    model.ImageStarSource  = SvgImageSource.FromResource("GalraVo.Resources.Svg.icon_star_green.svg");
                    model.IsSaveModelIndex = true;
                }
                else
                {
                    model.ImageStarSource  = SvgImageSource.FromResource("GalraVo.Resources.Svg.icon_star_gray.svg");
                    model.IsSaveModelIndex = false;
                }
            }
            HnxData = data;
        }
        
        /// <summary>
        /// Same steps as GetDataHNX, using the HSX toggles; InstanceIndex calls this one first.
        /// </summary>
        private void GetDataHSX()
        {
            var data = new List<IndexModel>();
            IndexPriceHelper.Instance().InstanceIndexObjectHsx(ref data);
            foreach (IndexDto model in data)
            {
                model.IsVisibleQuantity = QuantityHSXIsVisible;
                model.IsVisibleChange = ChangeHSXIsVisible;
                if (IsSavedIndex(model.IndexCode))
                {
                    model.ImageStarSource  = SvgImageSource.FromResource("GalraVo.Resources.Svg.icon_star_green.svg");
                    model.IsSaveModelIndex = true;
                }
                else
                {
                    model.ImageStarSource  = SvgImageSource.FromResource("GalraVo.Resources.Svg.icon_star_gray.svg");
                    model.IsSaveModelIndex = false;
                }
            }
            HsxData = data;
        }

        void ChangeHNXTabClick()
        {
            // Does nothing before the first successful load, since HnxData is still null.
            if (HnxData == null || !HnxData.Any())
            {
                return;
            }
            // Each item is flipped rather than set from the page flag, so items and
            // ChangeHNXIsVisible stay matched only because GetDataHNX gives them equal starting
            // values.
            var data = HnxData;
            foreach (var indexModel in data)
            {
                indexModel.IsVisibleChange = !indexModel.IsVisibleChange;
            }
            HnxData = data;
            // Flipped after the items; the setter also raises ChangePctHNXIsVisible.
            ChangeHNXIsVisible = !_changeHNXIsVisible;
        }

        /// <summary>
        /// Same as ChangeHNXTabClick, applied to the HSX list and flag.
        /// </summary>
        void ChangeHSXTabClick()
        {
            if (HsxData == null || !HsxData.Any())
            {
                return;
            }
            var data = HsxData;
            foreach (var indexModel in data)
            {
                indexModel.IsVisibleChange = !indexModel.IsVisibleChange;
            }
            HsxData = data;
            ChangeHSXIsVisible = !_changeHSXIsVisible;
        }

        /// <summary>
        /// Same flip pattern for the quantity and value columns of the HNX list; the flag's setter
        /// also notifies ValueHNXIsVisible.
        /// </summary>
        private void QuantityHNXTabClick()
        {
            if (HnxData == null || !HnxData.Any())
            {
                return;
            }
            var data = HnxData;
            foreach (var indexModel in data)
            {
                indexModel.IsVisibleQuantity = !indexModel.IsVisibleQuantity;
            }
            HnxData = data;
            QuantityHNXIsVisible = !_quantityHNXIsVisible;
        }

        /// <summary>
        /// Same as QuantityHNXTabClick, applied to the HSX list.
        /// </summary>
        private void QuantityHSXTabClick()
        {
            if (HsxData == null || !HsxData.Any())
            {
                return;
            }
            var data = HsxData;
            foreach (var indexModel in data)
            {
                indexModel.IsVisibleQuantity = !indexModel.IsVisibleQuantity;
            }
            HsxData = data;
            QuantityHSXIsVisible = !_quantityHSXIsVisible;
        }
        
        /// <summary>
        /// Opens IndexDetailPage only for six fixed codes, matched by upper-casing, and passes the
        /// upper-cased code as "IndexCode"; taps on other codes do nothing.
        /// </summary>
        void ItemIndexClick(object obj)
        {
            if (_isOpenIndexPage)
            {
                return;
            }

            // The command parameter must be an IndexDto or null; a null argument casts to null and
            // returns on the next line.
            var model = (IndexDto) obj;
            if (obj == null || model == null) return;
            if (model != null)
            {
                var indexCode = model.IndexCode.ToUpper();
                if (indexCode.Equals("VNI") ||
                    indexCode.Equals("HNXINDEX")
                    || indexCode.Equals("HNX")
                    || indexCode.Equals("UPCOM")
                    || indexCode.Equals("VN30")
                    || indexCode.Equals("HNX30"))
                {
                    
                    // Set before navigating so that a second tap during the page transition stops
                    // at the guard above.
                    _isOpenIndexPage = true;
                    NavigationParameters parameter = new NavigationParameters();
                    parameter.Add("IndexCode", model.IndexCode.ToUpper());
                    navigation.NavigateAsync("IndexDetailPage", parameter);
                }
            }
        }
        
        /// <summary>
        /// Finds the tapped code in HnxData by case-insensitive match and toggles it: a saved code
        /// is removed, any other is appended, and each change is written to "IndexesName" and
        /// saved. Only the first matching item changes.
        /// </summary>
        void ItemHnxIndexStarClick(object obj)
        {
            var model = (IndexDto) obj;
            if (obj == null || model == null) return;
            if (HnxData == null || !HnxData.Any())
            {
                return;
            }
            var data = HnxData;
            foreach (var indexModel in data)
            {
                if (model.IndexCode.ToUpper().Equals(indexModel.IndexCode.ToUpper()))
                {
                    if (IsSavedIndex(model.IndexCode))
                    {
                        indexModel.IsSaveModelIndex = false;
                        indexModel.ImageStarSource  = SvgImageSource.FromResource("GalraVo.Resources.Svg.icon_star_gray.svg");
                        // Replacing ",CODE," with "," removes exactly one whole code; e.g.
                        // removing VN30 from ",VN30,HNX30," gives ",HNX30,".
                        _indexNameList        = _indexNameList.Replace("," + indexModel.IndexCode.ToUpper() + ",", ",");
                        _propertyService.SetValue("IndexesName", _indexNameList);
                        _propertyService.SavePropertiesAsync();
                    }
                    else
                    {
                        indexModel.IsSaveModelIndex = true;
                        indexModel.ImageStarSource  = SvgImageSource.FromResource("GalraVo.Resources.Svg.icon_star_green.svg");
                        // Appending ",CODE," and collapsing ",," keeps single separators; e.g.
                        // adding HNX30 to ",VN30," gives ",VN30,,HNX30,", which becomes
                        // ",VN30,HNX30,".
                        _indexNameList              = (_indexNameList + "," + indexModel.IndexCode.ToUpper() + ",").Replace(",,", ",");
                        _propertyService.SetValue("IndexesName", _indexNameList);
                        _propertyService.SavePropertiesAsync();
                    }
                    // Lets bindings re-read whether the list now differs from the construction
                    // snapshot.
                    RaisePropertyChanged(nameof(IsRequestUpdateIndexList));

                    break;
                }
            }
            // Set once the null checks pass, even when no item in the list matched the tapped
            // code.
            App.IsBackToHomeReloadIndex = true;
            HnxData = data;
        }

        /// <summary>
        /// Same toggle as ItemHnxIndexStarClick, applied to HsxData. Both handlers share
        /// _indexNameList, so a code starred in one list shows as saved in the other on the next
        /// rebuild.
        /// </summary>
        void ItemHsxIndexStarClick(object obj)
        {
            var model = (IndexDto) obj;
            if (obj == null || model == null) return;
            if (HsxData == null || !HsxData.Any())
            {
                return;
            }
            var data = HsxData;
            foreach (var indexModel in data)
            {
                if (model.IndexCode.ToUpper().Equals(indexModel.IndexCode.ToUpper()))
                {
                    if (IsSavedIndex(model.IndexCode))
                    {
                        indexModel.IsSaveModelIndex = false;
                        indexModel.ImageStarSource  = SvgImageSource.FromResource("GalraVo.Resources.Svg.icon_star_gray.svg");
                        // Like the HNX handler, this removes ",CODE," as a unit, leaving longer
                        // codes intact.
                        _indexNameList              = _indexNameList.Replace("," + indexModel.IndexCode.ToUpper() + ",", ",");
                        _propertyService.SetValue("IndexesName", _indexNameList);
                        _propertyService.SavePropertiesAsync();
                    }
                    else
                    {
                        indexModel.IsSaveModelIndex = true;
                        indexModel.ImageStarSource  = SvgImageSource.FromResource("GalraVo.Resources.Svg.icon_star_green.svg");
                        // Same append and ",," collapse as the HNX handler, so both handlers keep
                        // one format for the shared list.
                        _indexNameList              = (_indexNameList + "," + indexModel.IndexCode.ToUpper() + ",").Replace(",,", ",");
                        _propertyService.SetValue("IndexesName", _indexNameList);
                        _propertyService.SavePropertiesAsync();
                    }
                    RaisePropertyChanged(nameof(IsRequestUpdateIndexList));

                    break;
                }
            }
            // Marks the home page for reload whatever the toggle did, as in the HNX handler.
            App.IsBackToHomeReloadIndex = true;
            HsxData = data;
        }
    }
}
