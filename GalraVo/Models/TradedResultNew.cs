/*
 * Holds one trade row as strings and adds display helpers: a side color and thousands-grouped
 * numbers.
 */
using System;
using GalraVo.Configurations;
using GalraVo.Helpers;
using Xamarin.Forms;

namespace GalraVo.Models
{
    public class TradedResultNew
    {
        public string EXCHANGE { get; set; }
        public string SCRIP { get; set; }
        public string buysellindicator { get; set; }
        public string QUANTITY { get; set; }
        public string PRICE { get; set; }
        public string TOTALVALUE { get; set; }
        public string MATCH_TIME { get; set; }
        public string ORDER_NUMBER { get; set; }
        public string TRADE_NUMBER { get; set; }
        public string OrderID { get; set; }
        public string BUYSELL { get; set; }

        /// <summary>
        /// Reads BUYSELL, not buysellindicator: an ordinal, case-sensitive "B" gives
        /// ColorFENNEVOGreen, "S" gives ColorFENNEVOSellRed, and anything else gives
        /// ColorPriceDown. BUYSELL must not be null.
        /// </summary>
        public Color TextColorItem
        {
            get
            {
               
                if (BUYSELL.Equals("B"))
                    return AppConstants.ColorConstants.ColorFENNEVOGreen;
                if (BUYSELL.Equals("S"))
                    return AppConstants.ColorConstants.ColorFENNEVOSellRed;
                return AppConstants.ColorConstants.ColorPriceDown;
            }
        }

        /// <summary>
        /// The n0 format rounds to whole numbers and groups thousands in the current culture, so
        /// 1234567.6 shows as "1,234,568" under an English culture.
        /// </summary>
        public string Quantity => String.Format("{0:n0}", NumberHelpers.ConvertToDouble(QUANTITY));
        public string Price => String.Format("{0:n0}",NumberHelpers.ConvertToDouble(PRICE));

        public string TotalValue => String.Format("{0:n0}", NumberHelpers.ConvertToDouble(TOTALVALUE));
    }
}
