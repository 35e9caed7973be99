/*
 * Holds one order as returned by the order service, with every field, including quantities, prices
 * and times, kept as a string that callers must parse themselves.
 */
namespace GalraVo.Models
{
    public class OrderDetail
    {
        public string TranID { get; set; }
        public string OrderID { get; set; }
        public string ClientCode { get; set; }
        public string OrderType { get; set; }
        public string OrderDatetime { get; set; }
        public string LastTradedTime { get; set; }
        public string StockCode { get; set; }
        public string ProductType { get; set; }
        public string BuySellIndicator { get; set; }
        /// <summary>
        /// Order type has a VN and an EN text copy, as order status does below.
        /// </summary>
        public string OrderType_VN { get; set; }
        public string OrderType_EN { get; set; }
        public string Quantity { get; set; }
        public string TradedQty { get; set; }
        public string ModifyQty { get; set; }
        public string PriceType { get; set; }
        public string Price { get; set; }
        public string Exchange { get; set; }
        public string OrderStatus_VN { get; set; }
        public string OrderStatus_EN { get; set; }
        public string TradingAccount { get; set; }
        /// <summary>
        /// RemainingQty is its own string field, not computed here from Quantity and TradedQty.
        /// </summary>
        public string RemainingQty { get; set; }
        public string ExchangeOrderNo { get; set; }
        public string MarketSegment { get; set; }
        public string MarginContractNo { get; set; }
        public string OrderSession { get; set; }
        public string ErrorCode { get; set; }
    }
}
