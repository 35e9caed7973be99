/*
 * Holds one client order activity row with every field as a string, plus a text color computed
 * from the abuysell flag. Vietnamese and English variants such as amessage_vn and amessage_en,
 * aordertype_vn, aorderstatus_vn and atradingaccount_vn sit side by side. The ByLangue properties
 * are plain settable strings, and nothing in this class fills them from those variants.
 */
using System;

using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Models.Dto;

using Xamarin.Forms;

namespace GalraVo.Models
{
    public class ClientActivity
    {
        public string astockcode { get; set; }
        public string abuysell { get; set; }
        public string aremainingqty { get; set; }
        public string apricetype { get; set; }
        public string aorderstatus { get; set; }
        public string aproducttype { get; set; }
        public string aexchange { get; set; }
        public string amarketsegment { get; set; }
        public string aorigorderid { get; set; }
        public string alasttranid { get; set; }
        public string aorderid { get; set; }
        public string atranid { get; set; }
        public string aclientcode { get; set; }
        public string aquantity { get; set; }
        public string atradedqty { get; set; }
        public string aerrorcode { get; set; }
        public string amessage_vn { get; set; }
        
        public string amessage_en { get; set; }
        
        public string amodifyqty { get; set; }
        public string adatetime { get; set; }
        public string alasttradedtime { get; set; }
        public string aexchangeorderno { get; set; }
        public string aordertype { get; set; }
        
        public string aordertype_vn { get; set; }
        public string aordersession { get; set; }
        public string acontractno { get; set; }
        
        
        public string atradingaccount { get; set; }
        
        public string atradingaccount_vn { get; set; }
        
        public string aplacedby { get; set; }
        public string aorderstatus_vn { get; set; }
        /// <summary>
        /// aprice stays a string, so any numeric use needs parsing by the caller.
        /// </summary>
        public string aprice { get; set; }
        
        public string StatusByLangue { get; set; }
        public string ProductTypeByLangue { get; set; }
        
        public string OrderTypeByLangue { get; set; }
        /// <summary>
        /// Matches abuysell with ordinal, case-sensitive Equals: "B" gives ColorFENNEVOGreen, "S"
        /// gives ColorFENNEVOSellRed, and anything else, "b" or an empty string included, falls
        /// back to ColorPriceDown. abuysell must be non-null when this is read, since Equals is
        /// called on it.
        /// </summary>
        public Color TextColorItem
        {
            get
            {
               
                if (abuysell.Equals("B"))
                    return AppConstants.ColorConstants.ColorFENNEVOGreen;
                if (abuysell.Equals("S"))
                    return AppConstants.ColorConstants.ColorFENNEVOSellRed;
                return AppConstants.ColorConstants.ColorPriceDown;
            }
        }
       
    }
}
