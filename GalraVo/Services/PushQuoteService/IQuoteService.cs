/*
 * Declares a SignalR quote connection that delivers batches of FuturesPricePush items to a
 * callback. StartConnection has one overload taking that callback and one without it, and the
 * receive and state change callbacks are settable properties.
 */
using GalraVo.Models;
using Microsoft.AspNet.SignalR.Client;
using System;
using System.Threading.Tasks;

namespace GalraVo.Services.PushQuoteService
{
    public interface IQuoteService
    {
        /// <summary>
        /// Event change state
        /// </summary>
        Action<StateChange> StateChangedAction { get; set; }

        Task StartConnection(Action<System.Collections.Generic.IEnumerable<FuturesPricePush>> action);
        Task StartConnection();
        void StopConnection();

        /// <summary>
        /// Received data event 
        /// </summary>
        Action<System.Collections.Generic.IEnumerable<FuturesPricePush>> ReceiveEventAction { get; set; }
    }
}
