/*
 * Keeps an in-memory board of futures price rows up to date from two sources: a realtime price
 * snapshot from IPriceService and pushed quotes from IQuoteService. The constructor subscribes to
 * the quote service's state and data callbacks. On connect, a snapshot for every code in the
 * accumulated comma-separated code list is requested, unless one was already applied. On a
 * disconnect while the service is started, the connection is restarted. Both sources feed
 * UpdateStockDataToWatchlist_PushData, which finds a row's index through StockListDictionary and
 * copies only non-null fields, so AllStockWatchList and StockListDictionary must agree on
 * positions. Start and Stop toggle the connection, and Stop also lets the next refresh fetch a new
 * snapshot.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models;
using GalraVo.Services.PushQuoteService;
using GalraVo.ViewModels.Info;
using Microsoft.AspNet.SignalR.Client;
using Xamarin.Essentials;

namespace GalraVo.Services.Price
{
    public class StockDataService : IStockDataService
    {
        private readonly IPropertyService _propertyService;
        /// <summary>
        /// Holds the comma-terminated code string, such as "A,B,", that RefreshStockData sends to
        /// GetRealtimePrice in one request. Codes are only appended to it in this class.
        /// </summary>
        private TemplateCodeList _templateCodeLists;
        public List<StockPriceWatchlist> AllStockWatchList;
        /// <summary>
        /// Maps a code key to its index in AllStockWatchList. Push updates depend on these indexes,
        /// and an index outside the list is ignored.
        /// </summary>
        public Dictionary<string, int> StockListDictionary;
        /// <summary>
        /// Guards RefreshStockData against overlapping calls: a call made while a fetch is running
        /// returns at once.
        /// </summary>
        private bool _isGettingStockData = false;
        /// <summary>
        /// True between Start and Stop. It decides whether a disconnect triggers a reconnect.
        /// </summary>
        public bool _isConnectStockService = false;
        private IQuoteService _quoteService;
        public List<StockPriceWatchlist> StockWatchList = new List<StockPriceWatchlist>();
        private readonly IPriceService _iPriceService;
        /// <summary>
        /// Set once a non-null snapshot has been applied, so later refreshes skip the fetch until
        /// RefreshKeyCheckApi clears it.
        /// </summary>
        private bool _isGetRealtimePrice = false;

        public StockDataService(IQuoteService quoteService, IPriceService iPriceService,
            IPropertyService propertyService)
        {
            _iPriceService = iPriceService;
            _quoteService = quoteService;
            _propertyService = propertyService;
            AllStockWatchList = new List<StockPriceWatchlist>();
            _templateCodeLists = new TemplateCodeList();

            // Combining delegates keeps any handlers already attached to the quote service instead
            // of replacing them.
            _quoteService.StateChangedAction = _quoteService.StateChangedAction + StateChangedAction;
            _quoteService.ReceiveEventAction = _quoteService.ReceiveEventAction + ReceiveHaEventAction;
        }

        /// <summary>
        /// Receive the event of state change
        /// </summary>
        private async void StateChangedAction(StateChange state)
        {
            // Only Connected and Disconnected are handled, and every other state is ignored.
            switch (state.NewState)
            {
                case ConnectionState.Connected:
                    // Every connect, including a reconnect, asks for a snapshot, but
                    // RefreshStockData skips the request once one has been applied.
                    await RefreshStockData();
                    break;
                case ConnectionState.Disconnected:
                    // A disconnect after Stop leaves the connection down. Only while started is it
                    // stopped and restarted, and failures go to CrashesHelper rather than being
                    // thrown, since this handler is async void.
                    if (_isConnectStockService)
                    {
                        try
                        {
                            _quoteService.StopConnection();
                            await _quoteService.StartConnection();
                        }
                        catch (System.Exception ex)
                        {
                            CrashesHelper.TrackError(ex);
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Pushed quotes take the same merge path as snapshot data.
        /// </summary>
        private void ReceiveHaEventAction(IEnumerable<FuturesPricePush> data)
        {
            UpdateStockDataToWatchlist_PushData(data);
        }

        /// <summary>
        /// Returns the row for a code through the ref argument, creating it on first use. A new row
        /// is appended, its index recorded, its code added to the shared code list and a one-off
        /// price fetch started.
        /// </summary>
        public void InstanceStockData(ref StockPriceWatchlist StockPriceWatchlist, string stockCode)
        {
            StockPriceWatchlist = AllStockWatchList.FirstOrDefault(x => x.StockCode == stockCode);
            if (StockPriceWatchlist == null || StockPriceWatchlist.StockCode == null)
            {
                AllStockWatchList.Add(new StockPriceWatchlist { StockCode = stockCode });
                // The stored index is Count - 1 right after the append, so when a fourth row is
                // added, Count becomes 4 and the index is 3.
                StockListDictionary.Add(stockCode, AllStockWatchList.Count - 1);
                _templateCodeLists.CodeList = _templateCodeLists.CodeList + stockCode + ",";
                // GetDataStock is async void and not awaited, so the row is returned still empty
                // and gets its prices when the fetch completes.
                GetDataStock(stockCode);
                StockPriceWatchlist = AllStockWatchList.FirstOrDefault(x => x.StockCode == stockCode);
            }
        }

        private async void GetDataStock(string stockCode)
        {
            try
            {
                // The fetched prices go through the same merge as pushed data, so only codes
                // present in StockListDictionary are applied.
                UpdateStockDataToWatchlist_PushData(await _iPriceService.GetRealtimePrice(stockCode));
            }
            catch (System.Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        public async void Start()
        {
            try
            {
                // The flag is set before connecting, so a second Start during the await does not
                // open another connection.
                if (!_isConnectStockService)
                {
                    _isConnectStockService = true;

                    await _quoteService.StartConnection();
                }
            }
            catch (System.Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        public void Stop()
        {
            try
            {
                if (_isConnectStockService)
                {
                    _isConnectStockService = false;
                    _quoteService.StopConnection();
                    // Clearing the snapshot flag makes the next connect or refresh fetch prices
                    // again.
                    RefreshKeyCheckApi();
                }
            }
            catch (System.Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
        }

        public async void InitStockWatchlist(string[] stockCodeArray, List<TemplateCodeList> templateCodeLists)
        {
            // When rows already exist, only the index map is rebuilt and data refreshed. The new
            // codes are not added as rows.
            if (AllStockWatchList != null && AllStockWatchList.Any())
            {
                GenerateStockDictionary(templateCodeLists);
                await RefreshStockData().ConfigureAwait(false);

                return;
            }

            if (stockCodeArray != null)
            {
                foreach (var stockCode in stockCodeArray)
                {
                    // Each code is appended with a trailing comma, so ["A","B"] adds "A,B," to the
                    // shared code list.
                    _templateCodeLists.CodeList = _templateCodeLists.CodeList + stockCode + ",";
                }

                var allStockWatchList = new List<StockPriceWatchlist>();
                foreach (string stockCode in stockCodeArray)
                {
                    allStockWatchList.Add(new StockPriceWatchlist { StockCode = stockCode });
                }

                // The board gets one empty row per code, in array order, and the merge fills these
                // rows in place.
                AllStockWatchList = new List<StockPriceWatchlist>(allStockWatchList);
            }
            else
            {
                AllStockWatchList = new List<StockPriceWatchlist>();
            }

            // Map positions follow the order of the distinct non-empty CodeList values in
            // templateCodeLists. Pushes land on the right row only if that order matches the row
            // order built from stockCodeArray.
            GenerateStockDictionary(templateCodeLists);
            await RefreshStockData().ConfigureAwait(false);
        }

        /// <summary>
        /// Indexes start at 0 and count only added entries, skipping empty CodeList values and
        /// repeats. For example, "X", "", "X", "Y" maps X to 0 and Y to 1.
        /// </summary>
        public void GenerateStockDictionary(List<TemplateCodeList> templateCodeLists)
        {
            StockListDictionary = new Dictionary<string, int>();
            // A null or empty input leaves an empty map, which turns every later merge into a
            // no-op.
            if (templateCodeLists == null || !templateCodeLists.Any())
            {
                return;
            }

            foreach (var templateCodeList in templateCodeLists)
            {
                if (!string.IsNullOrEmpty(templateCodeList.CodeList) &&
                    !StockListDictionary.ContainsKey(templateCodeList.CodeList))
                {
                    StockListDictionary.Add(templateCodeList.CodeList, StockListDictionary.Count);
                }
            }
        }

        public async Task RefreshStockData()
        {
            // With no codes, both lists are reset to empty and nothing is fetched.
            if (string.IsNullOrEmpty(_templateCodeLists.CodeList))
            {
                StockWatchList = new List<StockPriceWatchlist>();
                AllStockWatchList = new List<StockPriceWatchlist>();
                return;
            }

            if (_isGettingStockData)
            {
                return;
            }

            try
            {
                _isGettingStockData = true;

                if (!_isGetRealtimePrice)
                {
                    var stockPriceWatchlist = await _iPriceService.GetRealtimePrice(_templateCodeLists.CodeList);
                    if (stockPriceWatchlist != null)
                    {
                        UpdateStockDataToWatchlist_PushData(stockPriceWatchlist);
                        // The flag is set only when a snapshot comes back, so after a null
                        // response or an exception the next refresh tries again.
                        _isGetRealtimePrice = true;
                    }
                }
            }
            catch (System.Exception ex)
            {
                CrashesHelper.TrackError(ex);
            }
            finally
            {
                // Cleared in finally so an exception cannot leave later refreshes blocked.
                _isGettingStockData = false;
            }
        }

        /// <summary>
        /// Merges quotes into existing rows in place, so anything holding the row objects sees the
        /// new values. No rows are added here.
        /// </summary>
        public void UpdateStockDataToWatchlist_PushData(IEnumerable<FuturesPricePush> newData)
        {
            if (newData == null || !newData.Any())
            {
                return;
            }

            try
            {
                // Nothing is applied until both the index map and the row list have entries, and
                // quotes for unknown or blank codes are dropped.
                if (StockListDictionary != null && StockListDictionary.Any() && AllStockWatchList != null &&
                    AllStockWatchList.Any())
                {
                    for (int index = 0; index < newData.Count(); index++)
                    {
                        var stockPriceWatchlist = newData.ElementAt(index);
                        if (!string.IsNullOrWhiteSpace(stockPriceWatchlist.StockCode) &&
                            StockListDictionary.TryGetValue(stockPriceWatchlist.StockCode, out var position))
                        {
                            // The index is checked against the list bounds because the map and the
                            // list are built separately.
                            if (position >= 0 && position < AllStockWatchList.Count)
                            {
                                // Each field is copied only when the incoming value is non-null,
                                // so a partial push keeps the earlier values of every field it
                                // leaves out.
                                if (stockPriceWatchlist.StockCode != null)
                                    AllStockWatchList[position].StockCode = stockPriceWatchlist.StockCode;
                                if (stockPriceWatchlist.Status != null)
                                    AllStockWatchList[position].MarketStatus = stockPriceWatchlist.Status;
                                if (stockPriceWatchlist.MatchPrice != null)
                                    AllStockWatchList[position].MatchPrice = stockPriceWatchlist.MatchPrice;
                                if (stockPriceWatchlist.ChangePrice != null)
                                {
                                    // One incoming change value feeds three separate display
                                    // properties on the row.
                                    AllStockWatchList[position].ChangePrice = stockPriceWatchlist.ChangePrice;
                                    AllStockWatchList[position].ChangePricePlace = stockPriceWatchlist.ChangePrice;
                                    AllStockWatchList[position].ChangePriceWatchlist = stockPriceWatchlist.ChangePrice;
                                }

                                if (stockPriceWatchlist.ChangePctPrice != null)
                                    AllStockWatchList[position].ChangePctPrice = stockPriceWatchlist.ChangePctPrice;

                                if (stockPriceWatchlist.ChangePctPrice != null)
                                    AllStockWatchList[position].ChangePricePctPlace =
                                        stockPriceWatchlist.ChangePctPrice;
                                if (stockPriceWatchlist.Diff != null)
                                    AllStockWatchList[position].Diff = stockPriceWatchlist.Diff;
                                if (stockPriceWatchlist.TotalQty != null)
                                    AllStockWatchList[position].TotalQuantity = stockPriceWatchlist.TotalQty;
                                if (stockPriceWatchlist.RefPrice != null)
                                    AllStockWatchList[position].RefPrice = stockPriceWatchlist.RefPrice;
                                if (stockPriceWatchlist.CeilingPrice != null)
                                    AllStockWatchList[position].CeilingPrice = stockPriceWatchlist.CeilingPrice;
                                if (stockPriceWatchlist.FloorPrice != null)
                                    AllStockWatchList[position].FloorPrice = stockPriceWatchlist.FloorPrice;
                                if (stockPriceWatchlist.BuyQty1 != null)
                                    AllStockWatchList[position].BuyQty1 = stockPriceWatchlist.BuyQty1;
                                if (stockPriceWatchlist.BuyQty2 != null)
                                    AllStockWatchList[position].BuyQty2 = stockPriceWatchlist.BuyQty2;
                                if (stockPriceWatchlist.BuyQty3 != null)
                                    AllStockWatchList[position].BuyQty3 = stockPriceWatchlist.BuyQty3;
                                if (stockPriceWatchlist.SellQty1 != null)
                                    AllStockWatchList[position].SellQty1 = stockPriceWatchlist.SellQty1;
                                if (stockPriceWatchlist.SellQty2 != null)
                                    AllStockWatchList[position].SellQty2 = stockPriceWatchlist.SellQty2;
                                if (stockPriceWatchlist.SellQty3 != null)
                                    AllStockWatchList[position].SellQty3 = stockPriceWatchlist.SellQty3;
                                if (stockPriceWatchlist.BuyPrice1 != null)
                                    AllStockWatchList[position].BuyPrice1 = stockPriceWatchlist.BuyPrice1;
                                if (stockPriceWatchlist.BuyPrice2 != null)
                                    AllStockWatchList[position].BuyPrice2 = stockPriceWatchlist.BuyPrice2;
                                if (stockPriceWatchlist.BuyPrice3 != null)
                                    AllStockWatchList[position].BuyPrice3 = stockPriceWatchlist.BuyPrice3;
                                if (stockPriceWatchlist.SellPrice1 != null)
                                    AllStockWatchList[position].SellPrice1 = stockPriceWatchlist.SellPrice1;
                                if (stockPriceWatchlist.SellPrice2 != null)
                                    AllStockWatchList[position].SellPrice2 = stockPriceWatchlist.SellPrice2;
                                if (stockPriceWatchlist.SellPrice3 != null)
                                    AllStockWatchList[position].SellPrice3 = stockPriceWatchlist.SellPrice3;
                                if (stockPriceWatchlist.HighestPrice != null)
                                    AllStockWatchList[position].HighestPrice = stockPriceWatchlist.HighestPrice;
                                if (stockPriceWatchlist.LowestPrice != null)
                                    AllStockWatchList[position].LowestPrice = stockPriceWatchlist.LowestPrice;
                                if (stockPriceWatchlist.OpenPrice != null)
                                    AllStockWatchList[position].OpenPrice = stockPriceWatchlist.OpenPrice;
                                if (stockPriceWatchlist.OpenInterest != null)
                                    AllStockWatchList[position].OpenInterest = stockPriceWatchlist.OpenInterest;
                                if (stockPriceWatchlist.MatchQty != null)
                                    AllStockWatchList[position].MatchQty = stockPriceWatchlist.MatchQty;
                                if (stockPriceWatchlist.MaturityDate != null)
                                    AllStockWatchList[position].MaturityDate = stockPriceWatchlist.MaturityDate;
                                if (stockPriceWatchlist.ForeignBuy != null)
                                    AllStockWatchList[position].ForeignBuy = stockPriceWatchlist.ForeignBuy;
                                if (stockPriceWatchlist.ForeignSell != null)
                                    AllStockWatchList[position].ForeignSell = stockPriceWatchlist.ForeignSell;
                            }
                        }
                    }
                }
            }
            catch (System.Exception ex)
            {
                // Failures are logged instead of thrown because this method runs from push
                // callbacks and async void handlers.
                CrashesHelper.TrackError(ex);
            }
        }

        /// <summary>
        /// Builds a new list for a comma-separated code string by looking each code up in
        /// AllStockWatchList, skipping empty entries. For example, "A,,B," gives the rows for A and
        /// B in that order.
        /// </summary>
        public void InstanceStockData(ref List<StockPriceWatchlist> stockWatchList, string codelist)
        {
            stockWatchList = new List<StockPriceWatchlist>();

            var templateCodeList = codelist.Split(new char[] { ',' }, System.StringSplitOptions.RemoveEmptyEntries);
            for (int i = 0; i < templateCodeList.Length; i++)
            {
                string stocKCode = templateCodeList[i];
                var value = AllStockWatchList.FirstOrDefault(x => x.StockCode == stocKCode);

                // A code with no matching row adds a null entry, so the result always has one
                // element per non-empty code.
                stockWatchList.Add(value);
            }
        }

        /// <summary>
        /// Only resets the snapshot flag. Calling it before RefreshStockData forces a fresh fetch.
        /// </summary>
        public void RefreshKeyCheckApi()
        {
            _isGetRealtimePrice = false;
        }
    }
}
