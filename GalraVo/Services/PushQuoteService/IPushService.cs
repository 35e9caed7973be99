/*
 * Declares market state handling: a status string, a check flag, start and stop calls, and
 * subscription of Action callbacks for market events.
 */
using System;

namespace GalraVo.Services.PushQuoteService
{
    public interface IPushService
    {
        Action StateMarketAction { get; set; }

        string MarketStatus { get; set; }


        bool IsCheckMarketStatus { get; set; }

        void StartMarket();

        void StopMarket();

        void SubscribeEventMarket(Action subscriber);

        void UnSubscribeEventMarket(Action unSubcriber);
    }
}
