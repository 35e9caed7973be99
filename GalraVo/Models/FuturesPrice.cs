/*
 * Exposes one futures contract's full quote as named string properties, read on demand from the
 * inherited Info lookup with key constants from AppConstants.FutureGatewayDictionary. Nothing is
 * cached or converted, so each read reflects Info's current contents. Status is the only property
 * that transforms its value: it maps gateway session text onto the app's trading-session
 * constants.
 */
using GalraVo.Configurations;

namespace GalraVo.Models
{
    public class FuturesPrice : Models.Dto.FuturesPriceDto
    {
        /// <summary>
        /// Every property indexes Info directly with no ContainsKey check, unlike FuturesPricePush.
        /// A missing key therefore behaves however Info's indexer handles it.
        /// </summary>
        public string StockCode { get { return Info[AppConstants.FutureGatewayDictionary.StockCode]; } }
        public string RefPrice { get { return Info[AppConstants.FutureGatewayDictionary.RefPrice]; } }
        public string CeilingPrice { get { return Info[AppConstants.FutureGatewayDictionary.CeilingPrice]; } }
        public string FloorPrice { get { return Info[AppConstants.FutureGatewayDictionary.FloorPrice]; } }

        public string BuyPrice1 { get { return Info[AppConstants.FutureGatewayDictionary.BuyPrice1]; } }
        public string BuyPrice2 { get { return Info[AppConstants.FutureGatewayDictionary.BuyPrice2]; } }
        public string BuyPrice3 { get { return Info[AppConstants.FutureGatewayDictionary.BuyPrice3]; } }

        public string BuyQty1 { get { return Info[AppConstants.FutureGatewayDictionary.BuyQty1]; } }
        public string BuyQty2 { get { return Info[AppConstants.FutureGatewayDictionary.BuyQty2]; } }
        public string BuyQty3 { get { return Info[AppConstants.FutureGatewayDictionary.BuyQty3]; } }

        public string SellPrice1 { get { return Info[AppConstants.FutureGatewayDictionary.SellPrice1]; } }
        public string SellPrice2 { get { return Info[AppConstants.FutureGatewayDictionary.SellPrice2]; } }
        public string SellPrice3 { get { return Info[AppConstants.FutureGatewayDictionary.SellPrice3]; } }

        public string SellQty1 { get { return Info[AppConstants.FutureGatewayDictionary.SellQty1]; } }
        public string SellQty2 { get { return Info[AppConstants.FutureGatewayDictionary.SellQty2]; } }
        public string SellQty3 { get { return Info[AppConstants.FutureGatewayDictionary.SellQty3]; } }

        public string OpenPrice { get { return Info[AppConstants.FutureGatewayDictionary.OpenPrice]; } }
        public string HighestPrice { get { return Info[AppConstants.FutureGatewayDictionary.HighestPrice]; } }
        public string LowestPrice { get { return Info[AppConstants.FutureGatewayDictionary.LowestPrice]; } }

        public string ForeignBuy { get { return Info[AppConstants.FutureGatewayDictionary.ForeignBuy]; } }
        public string ForeignSell { get { return Info[AppConstants.FutureGatewayDictionary.ForeignSell]; } }
        public string OpenInterest { get { return Info[AppConstants.FutureGatewayDictionary.OpenInterest]; } }

        public string MatchPrice { get { return Info[AppConstants.FutureGatewayDictionary.MatchPrice]; } }
        public string MatchQty { get { return Info[AppConstants.FutureGatewayDictionary.MatchQty]; } }

        public string TotalQty { get { return Info[AppConstants.FutureGatewayDictionary.TotalQty]; } }

        /// <summary>
        /// ChangePrice and ChangePctPrice read the Change and ChangePct keys; the property names
        /// differ from the constant names.
        /// </summary>
        public string ChangePrice { get { return Info[AppConstants.FutureGatewayDictionary.Change]; } }
        public string ChangePctPrice { get { return Info[AppConstants.FutureGatewayDictionary.ChangePct]; } }
        public string MaturityDate { get { return Info[AppConstants.FutureGatewayDictionary.MaturityDate]; } }

        /// <summary>
        /// Diff is not backed by Info and is always the empty string.
        /// </summary>
        public string Diff { get { return ""; } }

        public string Status
        {
            get
            {
                // A null or empty status is reported as ClosedOrder, whereas FuturesPricePush
                // returns null for the same case.
                string sta = Info[AppConstants.FutureGatewayDictionary.Status];
                if (string.IsNullOrEmpty(sta))
                {
                    return AppConstants.TradingConstants.ClosedOrder;   
                }
                else
                {
                    // The checks run in this order because "CALL_AUCTION_OPENING" also contains
                    // "OPEN"; testing OPEN first would turn an opening auction into MakOrder
                    // instead of AtoOrder. Matching is by ordinal, case-sensitive substring, so
                    // "CALL_AUCTION_OPENING" gives AtoOrder and "CALL_AUCTION_CLOSING" gives
                    // AtcOrder.
                    if (sta.Contains("CALL_AUCTION_OPENING"))
                    {
                        return AppConstants.TradingConstants.AtoOrder;
                    }
                    if (sta.Contains("CALL_AUCTION_CLOSING"))
                    {
                        return AppConstants.TradingConstants.AtcOrder;
                    }
                    // Any remaining text containing OPEN, such as "OPEN" itself, maps to MakOrder.
                    if (sta.Contains("OPEN"))
                    {
                        return AppConstants.TradingConstants.MakOrder;
                    }
                    if (sta.Contains("CLOSED"))
                    {
                        return AppConstants.TradingConstants.ClosedOrder;
                    }
                }
                // Text matching none of the patterns is passed through unchanged, so callers can
                // receive raw gateway values as well as the constants.
                return sta;
            }
        }

    }
}
