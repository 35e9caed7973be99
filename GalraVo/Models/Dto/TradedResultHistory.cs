using GalraVo.Configurations;
using Xamarin.Forms;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// One matched trade of the trade history; the row colours follow the buy/sell side.
    /// </summary>
    public class TradedResultHistory
    {
        public string TradeDate { get; set; }
        [Newtonsoft.Json.JsonProperty("StockCode")]
        public string Symbol { get; set; }
        public string BuySell { get; set; }
        public string Quantity { get; set; }
        public string Price { get; set; }
        public string Fee { get; set; }
        public string Tax { get; set; }

        /// <summary>
        /// Green text for "B", red for "S", the price-down colour otherwise (null included).
        /// </summary>
        public Color ItemColor =>
            BuySell == "B" ? AppConstants.ColorConstants.ColorFENNEVOBuyGreen
            : BuySell == "S" ? AppConstants.ColorConstants.ColorFENNEVOSellRed
            : AppConstants.ColorConstants.ColorPriceDown;

        /// <summary>
        /// Light green background for "B", light red for "S", white otherwise.
        /// </summary>
        public Color ItemColorBackgroud =>
            BuySell == "B" ? AppConstants.ColorConstants.ColorFENNEVOBuyGreenBG
            : BuySell == "S" ? AppConstants.ColorConstants.ColorFENNEVOSellRedBG
            : AppConstants.ColorConstants.ColorWhite;
    }
}
