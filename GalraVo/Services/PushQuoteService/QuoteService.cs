/*
 * Keeps an ASP.NET SignalR connection to the fixed hub "HubHNX2DS" and listens on "updateSS". Each
 * message's Change payload is parsed as a list of FuturesPricePush and passed to
 * ReceiveEventAction, with no channel filter. StopConnection stops the current connection in the
 * background and builds a new one, so the callback field survives restarts.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraVo.Models;
using Microsoft.AspNet.SignalR.Client;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GalraVo.Services.PushQuoteService
{
    public class QuoteService : IQuoteService
    {
        private string _serviceEndpoint;
        private string _hubProxy;
        private string _receiveEvent;
        private HubConnection _hubConnect;
        private IHubProxy _stockTickerHubProxy;
        /// <summary>
        /// Backs ReceiveEventAction and is read at each push, not captured at connect time.
        /// </summary>
        private Action<IEnumerable<FuturesPricePush>> action;
        public Action<StateChange> StateChangedAction { get; set; }
        

        public QuoteService()
        {
            _serviceEndpoint = "https://pushquotes.example/hnx/signalr/hubs";
            _hubProxy = "HubHNX2DS";
            _receiveEvent = "updateSS";
            InitHubConnect();
        }

        /// <summary>
        /// Unlike QuoteIndexService, there is no connection-state check before Start. A null
        /// callback throws, and the catch swallows it, so no connection is made.
        /// </summary>
        public async Task StartConnection()
        {
            try
            {
                if (StateChangedAction != null)
                {
                    _hubConnect.StateChanged += StateChangedAction;
                }
                if (action == null)
                {
                    throw new Exception("ReceiveEventAction not init yet.");
                }
                await _hubConnect.Start();   
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Adds a second "updateSS" handler. Each push then reaches both this action and
        /// ReceiveEventAction when that is set, and it is parsed once per handler.
        /// </summary>
        public async Task StartConnection(Action<IEnumerable<FuturesPricePush>> action)
        {
            try
            {
                if (StateChangedAction != null)
                {
                    _hubConnect.StateChanged += StateChangedAction;
                }
                _stockTickerHubProxy.On<JToken>(_receiveEvent, (data) =>
                {
                    var changes = JsonConvert.DeserializeObject<IEnumerable<FuturesPricePush>>(data.SelectToken("Change").ToString());
                    action(changes);
                });
                await _hubConnect.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The old connection is stopped in the background through a captured reference, while the
        /// field gets a fresh connection at once.
        /// </summary>
        public void StopConnection()
        {
            var hubConnect = _hubConnect;
            Task.Run(() =>
            {
                try
                {
                    hubConnect.Stop();
                    hubConnect.StateChanged -= StateChangedAction;
                    hubConnect = null;
                }
                catch (Exception)
                {
                }
            });
            InitHubConnect();
        }

        public Action<IEnumerable<FuturesPricePush>> ReceiveEventAction
        {
            get => action;
            set => action = value;
        }

        /// <summary>
        /// Called at construction and after each stop, so every new connection gets its push
        /// handler before it starts.
        /// </summary>
        private void InitHubConnect()
        {
            _hubConnect = new HubConnection(_serviceEndpoint);
            _stockTickerHubProxy = _hubConnect.CreateHubProxy(_hubProxy);
            _stockTickerHubProxy.On<JToken>(_receiveEvent, (data) =>
            {
                var changes =
                    JsonConvert.DeserializeObject<IEnumerable<FuturesPricePush>>(data.SelectToken("Change")
                        .ToString());
                // A push that arrives before ReceiveEventAction is set is skipped here.
                action?.Invoke(changes);
            });
        }
    }
}
