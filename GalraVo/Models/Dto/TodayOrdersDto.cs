namespace GalraVo.Models.Dto
{
    /// <summary>
    /// One of today's orders as the gateway sends it; texts come in English and Vietnamese.
    /// </summary>
    public class TodayOrdersDto
    {
        [Newtonsoft.Json.JsonProperty("StockCode")]
        public string Symbol { get; set; }
        public string Price { get; set; }
        public string BuySell { get; set; }
        public string Quantity { get; set; }
        public string RemainingQty { get; set; }
        public string TradeQty { get; set; }
        public string ConditionType { get; set; }
        public string OrderType { get; set; }
        public string OrderType_Vn { get; set; }
        public string OrderStatus { get; set; }
        public string OrderStatus_Vn { get; set; }
        public string Message_En { get; set; }
        public string Message_Vn { get; set; }
        public string TradingAccount { get; set; }
        public string TradingAccount_Vn { get; set; }
    }
}
