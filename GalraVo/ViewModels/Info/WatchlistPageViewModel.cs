using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Models.Dto;
using GalraVo.Services.Price;
using Prism.Commands;
using Prism.Navigation;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace GalraVo.ViewModels.Info
{
    /// <summary>
    /// Price board: the index strip and the full quote rows of one contract series (VN30, GB05 or
    /// GB10). Tapping a row's code opens its pop-up, whose options open the contract's detail or
    /// an order to buy or sell it.
    /// </summary>
    public class WatchlistPageViewModel : ViewModelBase
    {
        private readonly IPropertyService _propertyService;
        private readonly IStockDataService _stockDataService;

        private List<StockPriceWatchlist> _stockWatchList;
        private ObservableCollection<IndexModel> _indexWatchList;
        private TemplateCodeList _currentTemplateCodeList;
        private StockPriceWatchlist _selectedStock;
        private string _titlePopupSelectItem;
        private bool _isProcess;

        public List<StockPriceWatchlist> StockWatchList
        {
            get { return _stockWatchList; }
            set { SetProperty(ref _stockWatchList, value); }
        }

        public ObservableCollection<IndexModel> IndexWatchList
        {
            get { return _indexWatchList; }
            set { SetProperty(ref _indexWatchList, value); }
        }

        /// <summary>
        /// The series shown; its CodeList is the comma-joined codes Overview saved for it.
        /// </summary>
        public TemplateCodeList CurrentTemplateCodeList
        {
            get { return _currentTemplateCodeList; }
            set { SetProperty(ref _currentTemplateCodeList, value); }
        }

        /// <summary>
        /// The same series, in the same order, as the Overview chooser.
        /// </summary>
        public List<string> CategoryList
        {
            get
            {
                return new List<string>()
                {
                    "VN30",
                    "GB05",
                    "GB10"
                };
            }
        }

        /// <summary>
        /// The row whose pop-up is open; its code is the pop-up's title.
        /// </summary>
        public StockPriceWatchlist SelectedStock
        {
            get { return _selectedStock; }
            set
            {
                SetProperty(ref _selectedStock, value);
                TitlePopupSelectItem = value?.StockCode ?? "";
            }
        }

        public string TitlePopupSelectItem
        {
            get { return _titlePopupSelectItem; }
            set { SetProperty(ref _titlePopupSelectItem, value); }
        }

        public DelegateCommand<object> StockItemCommand { get; }

        public DelegateCommand ImageCloseCommand { get; }

        public DelegateCommand<string> OptionItemCommand { get; }

        public DelegateCommand<string> SelectTemplateCommand { get; }

        public DelegateCommand<object> ItemIndexCommand { get; }

        public DelegateCommand IndexDetailCommand { get; }

        public WatchlistPageViewModel(INavigationService navigationService,
            IPropertyService propertyService,
            IStockDataService stockDataService)
            : base(navigationService)
        {
            _propertyService = propertyService;
            _stockDataService = stockDataService;
            StockWatchList = new List<StockPriceWatchlist>();
            IndexWatchList = new ObservableCollection<IndexModel>();
            CurrentTemplateCodeList = new TemplateCodeList();
            TitlePopupSelectItem = "";

            StockItemCommand = new DelegateCommand<object>(item => SelectedStock = item as StockPriceWatchlist);
            ImageCloseCommand = new DelegateCommand(() => SelectedStock = null);
            OptionItemCommand = new DelegateCommand<string>(async (option) => await OptionItem(option));
            SelectTemplateCommand = new DelegateCommand<string>(async (title) => await SelectTemplate(title));
            ItemIndexCommand = new DelegateCommand<object>(async (item) => await ItemIndex(item));
            IndexDetailCommand = new DelegateCommand(async () => await IndexDetail());
        }

        public override async void OnNavigatedTo(INavigationParameters parameters)
        {
            base.OnNavigatedTo(parameters);
            _isProcess = false;
            if (Xamarin.Forms.Application.Current is App app)
            {
                app.IsWatchlist = true;
            }

            var title = _propertyService.Exists("TemplateCodeListSelected") ? _propertyService.GetValueAsync<string>("TemplateCodeListSelected") : "";
            InitStock(string.IsNullOrEmpty(title) ? CategoryList[0] : title);
            await InitIndexWatchListAsync();
        }

        public override void OnNavigatedFrom(INavigationParameters parameters)
        {
            base.OnNavigatedFrom(parameters);
            if (Xamarin.Forms.Application.Current is App app)
            {
                app.IsWatchlist = false;
            }
        }

        /// <summary>
        /// Shows the rows of one series, from the codes Overview saved for it; codes with no row
        /// in the price service yet are left out.
        /// </summary>
        private void InitStock(string title)
        {
            var codeList = _propertyService.Exists("TemplateCodeList" + title) ? _propertyService.GetValueAsync<string>("TemplateCodeList" + title) : "";
            CurrentTemplateCodeList = new TemplateCodeList
            {
                Title = title,
                CodeList = codeList ?? ""
            };
            var stockWatchList = new List<StockPriceWatchlist>();
            _stockDataService.InstanceStockData(ref stockWatchList, CurrentTemplateCodeList.CodeList);
            StockWatchList = stockWatchList.Where(x => x != null).ToList();
        }

        private async Task SelectTemplate(string title)
        {
            if (string.IsNullOrEmpty(title) || title == CurrentTemplateCodeList.Title)
            {
                return;
            }
            SelectedStock = null;
            InitStock(title);
            // Saved as Overview saves it, so both pages show the same series.
            _propertyService.SetValue("TemplateCodeListSelected", title);
            await _propertyService.SavePropertiesAsync();
        }

        /// <summary>
        /// "0" opens the contract's detail, "1" an order to buy it and "2" an order to sell it.
        /// </summary>
        private async Task OptionItem(string option)
        {
            var stock = SelectedStock;
            if (stock == null || string.IsNullOrEmpty(stock.StockCode))
            {
                return;
            }
            var navigation = new NavigationParameters();
            switch (option)
            {
                case "0":
                    navigation.Add(AppConstants.ParameterConstant.WatchlistParameter, stock.StockCode);
                    await NavigationService.NavigateAsync("StockDetailPage", navigation);
                    break;
                case "1":
                case "2":
                    navigation.Add("STOCKCODE", stock.StockCode);
                    navigation.Add("BUYSELL", option == "1" ? "BUY" : "SELL");
                    navigation.Add("IsCheckNavBarBottom", "F");
                    await NavigationService.NavigateAsync("PlaceOrderPage", navigation);
                    break;
            }
        }

        private async Task InitIndexWatchListAsync()
        {
            try
            {
                await IndexPriceHelper.Instance().GetDataIndex();
                var indexesName = _propertyService.Exists("IndexesName") ? _propertyService.GetValueAsync<string>("IndexesName") : "";
                if (string.IsNullOrEmpty(indexesName))
                {
                    indexesName = ",VNI,VN30,HNXINDEX,HNX30,UPCOM,";
                }
                var list = new ObservableCollection<IndexModel>();
                IndexPriceHelper.Instance().InstanceIndexObject(ref list, indexesName.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries).ToList());
                IndexWatchList = list;
            }
            catch (Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        private async Task ItemIndex(object obj)
        {
            if (_isProcess || !(obj is IndexDto item) || string.IsNullOrEmpty(item.IndexCode))
            {
                return;
            }
            _isProcess = true;
            var navigation = new NavigationParameters();
            navigation.Add("IndexCode", item.IndexCode);
            await NavigationService.NavigateAsync("IndexDetailPage", navigation);
            _isProcess = false;
        }

        private async Task IndexDetail()
        {
            if (_isProcess)
            {
                return;
            }
            _isProcess = true;
            await NavigationService.NavigateAsync("IndexesPage");
            _isProcess = false;
        }
    }
}
