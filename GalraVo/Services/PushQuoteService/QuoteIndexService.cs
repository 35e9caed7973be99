/*
 * Wraps one ASP.NET SignalR hub connection whose endpoint and hub name come from the constructor,
 * listening on "updateSS". Messages whose Channel is one of three index channel names have their
 * Change payload passed as a raw string to ReceiveMarketAction and, once parsed into
 * IndexPriceDto, to ReceiveEventAction. StopConnection throws the connection away and builds a new
 * one. The callback properties keep working on the new connection, while StateChangedAction is
 * subscribed again on each start.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalraVo.Services.PushQuoteService
{
    public class QuoteIndexService : IQuoteIndexService
    {
        private string _serviceEndpoint;
        private string _hubProxy;
        private string _receiveEvent;
        private HubConnection _hubConnect;
        private IHubProxy _stockTickerHubProxy;
        private Action<Models.Dto.IndexPriceDto> _receiveEventAction;
        private Action<string> _receiveMarketAction;
        public Action<StateChange> StateChangedAction { get; set; }

        public QuoteIndexService(string serviceEndpoint, string hubProxy)
        {
            _serviceEndpoint = serviceEndpoint;
            _hubProxy = hubProxy;
            _receiveEvent = "updateSS";
            // The connection is built at construction, so StartConnection can be called at once.
            InitHubConnect();
        }

        /// <summary>
        /// Adds another "updateSS" handler to the current proxy, which passes parsed changes to the
        /// given action next to the handler from InitHubConnect. Each call also adds another
        /// StateChanged subscription.
        /// </summary>
        public async Task StartConnection(Action<Models.Dto.IndexPriceDto> action)
        {
            try
            {
                if (StateChangedAction != null)
                {
                    _hubConnect.StateChanged += StateChangedAction;
                }

                _stockTickerHubProxy.On<JToken>(_receiveEvent, (data) =>
                {
                    try
                    {
                        // A message without Channel or Change throws inside the handler and is
                        // dropped silently.
                        var dataType = data.SelectToken("Channel").ToString();
                        if (dataType == "S5G_IG_SIGNALR_INDEX" || dataType == "S5G_GROUP_INDEX_66" || dataType == "S5G_GROUP_INDEX_66_UDP")
                        {
                            var changes = JsonConvert.DeserializeObject<Models.Dto.IndexPriceDto>(data.SelectToken("Change").ToString());
                            action(changes);
                        }
                    }
                    catch (Exception)
                    {
                    }
                });
                await _hubConnect.Start();
            }
            catch (Exception)
            {
            }
        }

        public async Task StartConnection()
        {
            try
            {
                // Start is only called from Disconnected, so a connecting or connected hub is left
                // alone.
                if (_hubConnect.State == ConnectionState.Disconnected)
                {
                    if (StateChangedAction != null)
                    {
                        _hubConnect.StateChanged += StateChangedAction;
                    }

                    // This exception is swallowed by the catch below, so the call simply returns
                    // without connecting. StateChangedAction has already been subscribed by then.
                    if (_receiveEventAction == null)
                    {
                        throw new Exception("ReceiveEventAction not init yet.");
                    }
                    await _hubConnect.Start();
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The old connection is stopped on the thread pool through a captured reference. Meanwhile
        /// the field is replaced at once, so a following StartConnection uses the fresh connection.
        /// </summary>
        public void StopConnection()
        {
            var hubConnectBuff = _hubConnect;
            Task.Run(() =>
            {
                try
                {
                    hubConnectBuff.Stop();
                    hubConnectBuff.StateChanged -= StateChangedAction;
                    hubConnectBuff = null;
                }
                catch (Exception)
                {
                }
            });
            InitHubConnect();
        }

        public Action<Models.Dto.IndexPriceDto> ReceiveEventAction
        {
            get => _receiveEventAction;
            set => _receiveEventAction = value;
        }

        public Action<string> ReceiveMarketAction
        {
            get => _receiveMarketAction;
            set => _receiveMarketAction = value;
        }

        /// <summary>
        /// The handler reads both callback fields at the time each message arrives, so setting them
        /// after connecting still takes effect.
        /// </summary>
        private void InitHubConnect()
        {
            _hubConnect = new HubConnection(_serviceEndpoint);
            _stockTickerHubProxy = _hubConnect.CreateHubProxy(_hubProxy);
            _stockTickerHubProxy.On<JToken>(_receiveEvent, (data) =>
            {
                try
                {
                    var dataType = data.SelectToken("Channel").ToString();
                    if ((dataType == "S5G_IG_SIGNALR_INDEX" || dataType == "S5G_GROUP_INDEX_66" || dataType == "S5G_GROUP_INDEX_66_UDP"))
                    {
                        var dataChange = data.SelectToken("Change").ToString();
                        // The market callback gets the Change JSON as a string, before any
                        // parsing.
                        if (_receiveMarketAction != null)
                        {
                            _receiveMarketAction(dataChange);
                        }

                        if (_receiveEventAction != null)
                        {
                            var changes =
                                JsonConvert.DeserializeObject<Models.Dto.IndexPriceDto>(dataChange);
                            _receiveEventAction(changes);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }
    }
}
