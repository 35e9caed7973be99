using GalraVo.Models.Dto;
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Threading.Tasks;

namespace GalraVo.Services.PushQuoteService
{
    /// <summary>
    /// SignalR connection for pushed index prices and market status.
    /// </summary>
    public interface IQuoteIndexService
    {
        /// <summary>
        /// Event change state
        /// </summary>
        Action<StateChange> StateChangedAction
        {
            get; set;
        }

        /// <summary>
        /// The action given here handles the index prices that arrive.
        /// </summary>
        Task StartConnection(Action<IndexPriceDto> action);
        Task StartConnection();
        /// <summary>
        /// Synchronous, unlike the start calls.
        /// </summary>
        void StopConnection();

        /// <summary>
        /// Received data event 
        /// </summary>
        Action<IndexPriceDto> ReceiveEventAction { get; set; }

        /// <summary>
        /// Received market status
        /// </summary>
        Action<string> ReceiveMarketAction { get; set; }
    }
}
