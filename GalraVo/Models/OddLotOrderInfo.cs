/*
 * Records one order row with ids, account, scrip, quantity, price, status, who placed and updated
 * it, and request and response times, all as strings.
 */
using Xamarin.Forms.Xaml;

namespace GalraVo.Models
{
    public class OddLotOrderInfo
    {
        public string TranID { get; set; }
        public string OrderID { get; set; }
        public string ContractNumber { get; set; }
        public string ClientCode { get; set; }
        public string TradingAccount { get; set; }
        public string Exchange { get; set; }
        public string Scrip { get; set; }
        public string Quantity { get; set; }
        public string Price { get; set; }
        public string OrderStatus { get; set; }
        public string OrderPlacedBy { get; set; }
        public string RequestTime { get; set; }
        public string UpdatedBy { get; set; }
        public string ResponseTime { get; set; }
        public string ErrorCode { get; set; }
        /// <summary>
        /// Order type comes as OrderTypeEN and OrderTypeVI, and status as OrderStatus and
        /// OrderStatusVN; choosing between them by language is left to the caller.
        /// </summary>
        public string OrderTypeEN { get; set; }
        public string OrderTypeVI { get; set; }
        public string OrderStatusVN { get; set; }
    }
}
