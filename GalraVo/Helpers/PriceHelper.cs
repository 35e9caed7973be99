/*
 * Maps a market status to an order price label: the ATC and ATO statuses return themselves,
 * CMSOrder returns "MAK", and anything else returns null.
 */
using static GalraVo.Configurations.AppConstants;

namespace GalraVo.Helpers
{
    public class PriceHelper
    {
        public static string ConvertMarketStatusToPrice(string status)
        {
            if (status == TradingConstants.AtcOrder) return TradingConstants.AtcOrder;
            if (status == TradingConstants.AtoOrder) return TradingConstants.AtoOrder;
            if (status == TradingConstants.CMSOrder) return "MAK";

            return null;
        }
    }
}
