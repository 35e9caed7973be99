/*
 * Passes a fixed SignalR hub URL and the hub name HubHNX2 to the base quote index service.
 */
using Microsoft.AspNet.SignalR.Client;


namespace GalraVo.Services.PushQuoteService
{
    public class HaQuoteIndexService : QuoteIndexService, IHaQuoteIndexService
    {
        public HaQuoteIndexService() : base("https://quotes.example/hnx/signalr/hubs", "HubHNX2")
        {
        }
    }
}
