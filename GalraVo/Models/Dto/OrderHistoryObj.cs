using GalraVo.Configurations;
using Xamarin.Forms;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// One order of the order history; the text colour follows the buy/sell side.
    /// </summary>
    public class OrderHistoryObj
    {
        public string DateTime { get; set; }
        [Newtonsoft.Json.JsonProperty("StockCode")]
        public string Symbol { get; set; }
        public string OrderType { get; set; }
        public string ConditionType { get; set; }
        public string OrderStatus { get; set; }
        public string BuySell { get; set; }
        public string Quantity { get; set; }
        public string Price { get; set; }
        public string TradeQty { get; set; }
        public string AvgPrice { get; set; }
        public string TakeprofitPrice { get; set; }
        public string ConditionPrice { get; set; }
        public string Spread { get; set; }
        public string AdjustedPrice { get; set; }

        /// <summary>
        /// Green for "B", red for "S", the price-down colour otherwise (null included).
        /// </summary>
        public Color ItemColor =>
            BuySell == "B" ? AppConstants.ColorConstants.ColorFENNEVOBuyGreen
            : BuySell == "S" ? AppConstants.ColorConstants.ColorFENNEVOSellRed
            : AppConstants.ColorConstants.ColorPriceDown;
    }
}
