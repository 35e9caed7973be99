/*
 * Holds one order-history row with the same string fields as OrderDetail, plus three
 * language-dependent text fields and a computed Xamarin.Forms text colour. The colour is chosen
 * from the buy/sell indicator each time it is read, using colours from the shared ColorConstants.
 */
using static GalraVo.Configurations.AppConstants;
using Xamarin.Forms;

namespace GalraVo.Models
{
    public class OrderHistory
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
        public string RemainingQty { get; set; }
        public string ExchangeOrderNo { get; set; }
        public string MarketSegment { get; set; }
        public string MarginContractNo { get; set; }
        public string OrderSession { get; set; }
        public string ErrorCode { get; set; }

        /// <summary>
        /// These three texts are plain settable strings; nothing here fills them from the VN/EN
        /// fields.
        /// </summary>
        public string StatusByLangue { get; set; }
        public string OrderStatusByLangue { get; set; }
        public string ErrorCodeByLangue { get; set; }
        public Color TextColorItem
        {
            get
            {
                // BuySellIndicator must be non-null before this is read; the match is
                // case-sensitive, so "B" gives green, "S" gives sell red, and anything else, such
                // as "b" or "", gives the price-down colour.
                if (BuySellIndicator.Equals("B"))
                {
                    return ColorConstants.ColorFENNEVOGreen;
                }
                else if (BuySellIndicator.Equals("S"))
                {
                    return ColorConstants.ColorFENNEVOSellRed;
                }
                return ColorConstants.ColorPriceDown;
            }
        }
    }
}
