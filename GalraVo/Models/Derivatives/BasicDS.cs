/*
 * Shapes for derivatives price data. BasicDS and BasketDS read short-keyed JSON, and QuoteDSInfo
 * holds one contract's quote board as strings.
 */
using Newtonsoft.Json;
using Prism.Mvvm;

namespace GalraVo.Models.Derivatives
{
    /// <summary>
    /// Maps the two-letter JSON keys Sy, Ex, Re, Ce and Fl to symbol, exchange, and reference,
    /// ceiling and floor prices, all kept as text.
    /// </summary>
    public class BasicDS
    {
        [JsonProperty("Sy")]
        public string Symbol { get; set; }

        [JsonProperty("Ex")]
        public string Exchange { get; set; }

        [JsonProperty("Re")]
        public string RefPrice { get; set; }

        [JsonProperty("Ce")]
        public string CeilPrice { get; set; }

        [JsonProperty("Fl")]
        public string FloorPrice { get; set; }
    }

    /// <summary>
    /// Pairs the request time with an array of BasketDS entries, read from the Time and Data keys.
    /// </summary>
    public class BasketDSInfo
    {
        [JsonProperty("Time")]
        public string TimeRequest { get; set; }

        [JsonProperty("Data")]
        public BasketDS[] Data { get; set; }
    }

    /// <summary>
    /// Each entry keeps the whole HNXDSAll value as a single string.
    /// </summary>
    public class BasketDS
    {
        [JsonProperty("HNXDSAll")]
        public string Data { get; set; }
    }

    /// <summary>
    /// Derives from BindableBase, but its auto-properties never call SetProperty, so changing them
    /// raises no change notification. It holds three buy levels and three sell levels as price and
    /// quantity pairs.
    /// </summary>
    public class QuoteDSInfo : BindableBase
    {
        public string ContractCode { get; set; }
        public string RefPrice { get; set; }
        public string CeilPrice { get; set; }
        public string FloorPrice { get; set; }
        public string BuyPrice3 { get; set; }
        public string BuyQty3 { get; set; }
        public string BuyPrice2 { get; set; }
        public string BuyQty2 { get; set; }
        public string BuyPrice1 { get; set; }
        public string BuyQty1 { get; set; }
        public string MatchPrice { get; set; }
        public string MatchQty { get; set; }
        public string MatchChange { get; set; }
        public string MatchChangePct { get; set; }
        public string SellPrice1 { get; set; }
        public string SellQty1 { get; set; }
        public string SellPrice2 { get; set; }
        public string SellQty2 { get; set; }
        public string SellPrice3 { get; set; }
        public string SellQty3 { get; set; }
        public string TotalQty { get; set; }
        public string OpenPrice { get; set; }
        public string HighPrice { get; set; }
        public string LowPrice { get; set; }
        public string OpenQty { get; set; }
        public string MaturityDate { get; set; }
        public string BuyFrgn { get; set; }
        public string SellFrgn { get; set; }
        public string Status { get; set; }
    }
}
