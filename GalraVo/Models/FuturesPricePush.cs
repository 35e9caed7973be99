/*
 * Reads a pushed futures quote update out of the inherited Info lookup, where any field may be
 * absent. Each property first checks ContainsKey and yields null when the key is missing, so
 * consumers can tell a field not carried in this message from one that was. Status maps gateway
 * session text onto trading-session constants with the same rules as FuturesPrice, except that a
 * missing or empty status gives null. Unlike FuturesPrice, there is no StockCode property.
 */
using GalraVo.Configurations;

namespace GalraVo.Models
{
    public class FuturesPricePush : Models.Dto.FuturesPriceDto
    {
        /// <summary>
        /// Every field follows the same pattern. A present key returns its string exactly as
        /// stored, including an empty string, and only an absent key returns null. Checking
        /// ContainsKey first means the indexer is never asked for a key that is not there.
        /// </summary>
        public string RefPrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.RefPrice) ? Info[AppConstants.FutureGatewayDictionary.RefPrice] : null; } }
        public string CeilingPrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.CeilingPrice) ? Info[AppConstants.FutureGatewayDictionary.CeilingPrice] : null; } }
        public string FloorPrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.FloorPrice) ? Info[AppConstants.FutureGatewayDictionary.FloorPrice] : null; } }

        /// <summary>
        /// Each of the three depth levels per side comes from its own key, so an update may carry
        /// some levels and not others.
        /// </summary>
        public string BuyPrice1 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.BuyPrice1) ? Info[AppConstants.FutureGatewayDictionary.BuyPrice1] : null; } }
        public string BuyPrice2 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.BuyPrice2) ? Info[AppConstants.FutureGatewayDictionary.BuyPrice2] : null; } }
        public string BuyPrice3 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.BuyPrice3) ? Info[AppConstants.FutureGatewayDictionary.BuyPrice3] : null; } }

        public string BuyQty1 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.BuyQty1) ? Info[AppConstants.FutureGatewayDictionary.BuyQty1] : null; } }
        public string BuyQty2 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.BuyQty2) ? Info[AppConstants.FutureGatewayDictionary.BuyQty2] : null; } }
        public string BuyQty3 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.BuyQty3) ? Info[AppConstants.FutureGatewayDictionary.BuyQty3] : null; } }

        public string SellPrice1 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.SellPrice1) ? Info[AppConstants.FutureGatewayDictionary.SellPrice1] : null; } }
        public string SellPrice2 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.SellPrice2) ? Info[AppConstants.FutureGatewayDictionary.SellPrice2] : null; } }
        public string SellPrice3 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.SellPrice3) ? Info[AppConstants.FutureGatewayDictionary.SellPrice3] : null; } }

        public string SellQty1 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.SellQty1) ? Info[AppConstants.FutureGatewayDictionary.SellQty1] : null; } }
        public string SellQty2 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.SellQty2) ? Info[AppConstants.FutureGatewayDictionary.SellQty2] : null; } }
        public string SellQty3 { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.SellQty3) ? Info[AppConstants.FutureGatewayDictionary.SellQty3] : null; } }

        public string OpenPrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.OpenPrice) ? Info[AppConstants.FutureGatewayDictionary.OpenPrice] : null; } }
        public string HighestPrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.HighestPrice) ? Info[AppConstants.FutureGatewayDictionary.HighestPrice] : null; } }
        public string LowestPrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.LowestPrice) ? Info[AppConstants.FutureGatewayDictionary.LowestPrice] : null; } }

        public string ForeignBuy { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.ForeignBuy) ? Info[AppConstants.FutureGatewayDictionary.ForeignBuy] : null; } }
        public string ForeignSell { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.ForeignSell) ? Info[AppConstants.FutureGatewayDictionary.ForeignSell] : null; } }
        public string OpenInterest { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.OpenInterest) ? Info[AppConstants.FutureGatewayDictionary.OpenInterest] : null; } }

        /// <summary>
        /// Match price and quantity are looked up separately, so one can be null while the other
        /// holds a value.
        /// </summary>
        public string MatchPrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.MatchPrice) ? Info[AppConstants.FutureGatewayDictionary.MatchPrice] : null; } }
        public string MatchQty { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.MatchQty) ? Info[AppConstants.FutureGatewayDictionary.MatchQty] : null; } }

        public string TotalQty { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.TotalQty) ? Info[AppConstants.FutureGatewayDictionary.TotalQty] : null; } }

        /// <summary>
        /// ChangePrice reads the Change key and ChangePctPrice the ChangePct key, as in
        /// FuturesPrice.
        /// </summary>
        public string ChangePrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.Change) ? Info[AppConstants.FutureGatewayDictionary.Change] : null; } }
        public string ChangePctPrice { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.ChangePct) ? Info[AppConstants.FutureGatewayDictionary.ChangePct] : null; } }
        public string MaturityDate { get { return Info.ContainsKey(AppConstants.FutureGatewayDictionary.MaturityDate) ? Info[AppConstants.FutureGatewayDictionary.MaturityDate] : null; } }

        /// <summary>
        /// Diff is constant and never null, even though every other field can be null.
        /// </summary>
        public string Diff { get { return ""; } }

        public string Status
        {
            get
            {
                // A missing key and a present but empty value both lead to null, so an update
                // cannot express an empty status.
                string sta = Info.ContainsKey(AppConstants.FutureGatewayDictionary.Status) ? Info[AppConstants.FutureGatewayDictionary.Status] : null;
                if (string.IsNullOrEmpty(sta))
                {
                    return null;
                }
                else
                {
                    // Order matters: "CALL_AUCTION_OPENING" contains "OPEN", so the auction checks
                    // must come before the OPEN check, or an opening auction would come out as
                    // MakOrder. The comparisons are ordinal and case-sensitive, so a lower-case
                    // "open" matches nothing and falls through.
                    if (sta.Contains("CALL_AUCTION_OPENING"))
                    {
                        return AppConstants.TradingConstants.AtoOrder;
                    }
                    if (sta.Contains("CALL_AUCTION_CLOSING"))
                    {
                        return AppConstants.TradingConstants.AtcOrder;
                    }
                    if (sta.Contains("OPEN"))
                    {
                        return AppConstants.TradingConstants.MakOrder;
                    }
                    // CLOSED is tested last; "CALL_AUCTION_CLOSING" does not contain it and is
                    // caught earlier anyway.
                    if (sta.Contains("CLOSED"))
                    {
                        return AppConstants.TradingConstants.ClosedOrder;
                    }
                }
                // Unrecognised status text is returned verbatim rather than as a constant.
                return sta;
            }
        }
    }
}
