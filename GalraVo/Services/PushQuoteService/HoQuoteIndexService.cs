/*
 * Passes a fixed SignalR hub URL and the hub name HubHSX2 to the base quote index service.
 */
using Microsoft.AspNet.SignalR.Client;


namespace GalraVo.Services.PushQuoteService
{
    public class HoQuoteIndexService : QuoteIndexService, IHoQuoteIndexService
    {
        public HoQuoteIndexService() : base("https://quotes.example/hsx/signalr/hubs", "HubHSX2")
        {
        }
    }
}
