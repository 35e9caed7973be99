/*
 * Joins two quote index hub services and an index service into one market feed. The constructor
 * subscribes to their callbacks: index price pushes from both go to IndexPriceHelper, and market
 * messages plus connection changes drive the MarketStatus and IsCheckMarketStatus values. A status
 * comes either from a pushed "STAT_ControlCode" row or from a fetch through the index service when
 * the Ho hub connects. _isStartConnect, set by StartMarket and cleared by StopMarket, decides
 * whether a dropped connection is restarted. MarketStatus raises property-change notifications
 * through Prism's BindableBase.
 */
using System;
using System.Threading.Tasks;
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.Services.Index;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using Prism.Mvvm;

namespace GalraVo.Services.PushQuoteService
{
    public class PushService : BindableBase, IPushService
    {
        private IIndexService _indexService;
        private IHoQuoteIndexService _hoQuoteService;
        private IHaQuoteIndexService _haQuoteService;
        /// <summary>
        /// True between StartMarket and StopMarket. The disconnect handlers read it, so a stop is
        /// not undone by the Disconnected event it causes.
        /// </summary>
        private bool _isStartConnect;
        /// <summary>
        /// Multicast delegate that SubscribeEventMarket and UnSubscribeEventMarket add to and
        /// remove from.
        /// </summary>
        private Action _stateMarketAction;
        private Action<Models.Dto.IndexPriceDto> _receiveHoAction;
        private Action<Models.Dto.IndexPriceDto> _receiveHaAction;
        private string _marketStatus;
        public Action StateMarketAction
        {
            get { return _stateMarketAction; }
            set { _stateMarketAction = value; }
        }

        public Action<Models.Dto.IndexPriceDto> ReceiveHoAction
        {
            get { return _receiveHoAction; }
            set { _receiveHoAction = value; }
        }

        public Action<Models.Dto.IndexPriceDto> ReceiveHaAction
        {
            get { return _receiveHaAction; }
            set { _receiveHaAction = value; }
        }

        /// <summary>
        /// Set true when the status is realtime or could not be found, and false when the code is
        /// in the out-of-hours list.
        /// </summary>
        public bool IsCheckMarketStatus { get; set; }

        public string MarketStatus
        {
            get
            {
                // A status that is null or empty is shown as OTHER, so bindings never see an empty
                // value.
                return string.IsNullOrEmpty(_marketStatus)
                    ? AppConstants.TradingConstants.MarketStatus.OTHER.ToString()
                    : _marketStatus;
            }
            // SetProperty raises PropertyChanged only when the new value differs from the stored
            // one.
            set => SetProperty(ref _marketStatus, value);
        }

        public PushService(IHoQuoteIndexService hoQuoteService, IIndexService indexService,
            IHaQuoteIndexService haQuoteService)
        {
            _hoQuoteService = hoQuoteService;
            _haQuoteService = haQuoteService;
            _indexService = indexService;
            // Only the Ho service supplies market messages and triggers the status check on
            // connect. The Ha service is wired only for reconnects and index updates.
            _hoQuoteService.ReceiveMarketAction += ReceiveMarketAction;
            _hoQuoteService.StateChangedAction += StateChangedHoAction;
            _hoQuoteService.ReceiveEventAction += ReceiveHoEventAction;
            _haQuoteService.StateChangedAction += StateChangedHaAction;
            _haQuoteService.ReceiveEventAction += ReceiveHaEventAction;
        }

        /// <summary>
        /// Both hubs feed the same helper, and null updates are ignored.
        /// </summary>
        void ReceiveHoEventAction(Models.Dto.IndexPriceDto obj)
        {
            if (obj != null)
            {
                IndexPriceHelper.Instance().UpdateIndexPrice(obj);
            }
        }

        void ReceiveHaEventAction(Models.Dto.IndexPriceDto obj)
        {
            if (obj != null)
            {
                IndexPriceHelper.Instance().UpdateIndexPrice(obj);
            }
        }

        /// <summary>
        /// This handler is async void, so every error is caught and tracked here. The payload is a
        /// JSON list of string lists; for [["STAT_ControlCode","P"]], "P" goes to
        /// CheckMarketStatus, and then subscribers are notified.
        /// </summary>
        async void ReceiveMarketAction(string obj)
        {
            try
            {
                if (!string.IsNullOrEmpty(obj))
                {
                    var data = JsonConvert.DeserializeObject<System.Collections.Generic.IList<System.Collections.Generic.IList<string>>>(obj);
                    if (data != null)
                    {
                        foreach (var item in data)
                        {
                            // A row with no items throws on item[0], which skips all remaining
                            // rows of that message.
                            if (item != null && item[0] == "STAT_ControlCode")
                            {
                                await CheckMarketStatus(item[1]);
                                if (StateMarketAction != null)
                                {
                                    _stateMarketAction();
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                CrashesHelper.TrackError(e);
            }
        }

        /// <summary>
        /// Reconnects the Ha hub only while the market is started, so a StopMarket is not reversed.
        /// </summary>
        async void StateChangedHaAction(StateChange obj)
        {
            if (obj.NewState == ConnectionState.Disconnected && _isStartConnect)
            {
                _haQuoteService.StopConnection();
                await _haQuoteService.StartConnection();
            }
        }

        /// <summary>
        /// Each time the Ho hub connects, the status is fetched from the index service. Failures
        /// are tracked instead of rethrown.
        /// </summary>
        async void StateChangedHoAction(StateChange obj)
        {
            if (obj.NewState == ConnectionState.Connected)
            {
                try
                {
                    await CheckMarketStatus();
                }
                catch (Exception e)
                {
                    CrashesHelper.TrackError(e);
                }
            }

            if (obj.NewState == ConnectionState.Disconnected && _isStartConnect)
            {
                _hoQuoteService.StopConnection();
                await _hoQuoteService.StartConnection();
            }
        }

        /// <summary>
        /// The flag is set before connecting, so a disconnect during start-up already triggers a
        /// reconnect. The two StartConnection tasks are not awaited.
        /// </summary>
        public void StartMarket()
        {
            try
            {
                if (!_isStartConnect)
                {
                    _isStartConnect = true;
                    _hoQuoteService.StartConnection();
                    _haQuoteService.StartConnection();
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// The flag is cleared before stopping, so the Disconnected events that follow do not
        /// reconnect.
        /// </summary>
        public void StopMarket()
        {
            if (_isStartConnect)
            {
                _isStartConnect = false;
                _hoQuoteService.StopConnection();
                _haQuoteService.StopConnection();
            }
        }

        public void SubscribeEventMarket(Action subscriber)
        {
            StateMarketAction += subscriber;
        }

        public void UnSubscribeEventMarket(Action unSubcriber)
        {
            StateMarketAction -= unSubcriber;
        }

        /// <summary>
        /// Takes the code passed in, or fetches one when none is given, then sorts it into
        /// out-of-hours, realtime or unchanged. A code found in neither list leaves MarketStatus
        /// and IsCheckMarketStatus as they were.
        /// </summary>
        async Task CheckMarketStatus(string marketStatus = null)
        {
            try
            {
                if (string.IsNullOrEmpty(marketStatus))
                {
                    marketStatus = await _indexService.GetMarketStatus();
                    // An empty fetched code is treated as unknown: checking stays on and the
                    // status becomes OTHER.
                    if (string.IsNullOrEmpty(marketStatus))
                    {
                        IsCheckMarketStatus = true;
                        MarketStatus =
                            AppConstants.TradingConstants.MarketStatus.OTHER.ToString();
                    }
                }

                if (!string.IsNullOrEmpty(marketStatus))
                {
                    // The code is wrapped in commas before the lookup, so "A" is looked up as
                    // ",A," and cannot match as part of a longer code between commas. This list is
                    // checked first, so it wins if a code is in both lists.
                    if (AppConstants.TradingConstants.MarketStatusOnOutTime.Contains("," + marketStatus + ","))
                    {
                        IsCheckMarketStatus = false;
                        MarketStatus =
                            AppConstants.TradingConstants.MarketStatus.OTHER.ToString();
                        return;
                    }
                    if (AppConstants.TradingConstants.MarketStatusOnRealtime.Contains("," + marketStatus + ","))
                    {
                        IsCheckMarketStatus = true;
                        // "P" maps to ATO, "A" maps to ATC, and any other realtime code maps to
                        // OTHER.
                        MarketStatus = marketStatus.Equals("P")
                            ? AppConstants.TradingConstants.MarketStatus.ATO.ToString()
                            : marketStatus.Equals("A")
                                ? AppConstants.TradingConstants.MarketStatus.ATC.ToString()
                                : AppConstants.TradingConstants.MarketStatus.OTHER.ToString();
                        return;
                    }
                }
            }
            catch (Exception)
            {
                // The status is reset to OTHER before rethrowing, and both callers track the
                // error.
                IsCheckMarketStatus = true;
                MarketStatus =
                    AppConstants.TradingConstants.MarketStatus.OTHER.ToString();
                throw;
            }
        }

    }
}
