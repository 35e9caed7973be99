/*
 * Extends TodayOrdersDto with display values: numeric parses of the quantity strings, text that
 * depends on the language, and a color from the buy or sell side.
 */
using System;
using System.Drawing;
using GalraVo.Configurations;
using GalraVo.Core;
using GalraVo.Helpers;
using GalraVo.Models.Dto;
using Prism.Ioc;

namespace GalraVo.Models
{
    public class TodayOrdersModel:TodayOrdersDto
    {
        /// <summary>
        /// Resolves IPropertyService from the app container on every read, and returns
        /// AppSettings.LanguageVI.Id when no "Language" entry is stored.
        /// </summary>
        public int CurrentLanguageId
        {
            get
            {
                var _propertyService  = (Xamarin.Forms.Application.Current as App).Container.Resolve<IPropertyService>();
                if (!_propertyService.Exists("Language"))
                    return AppSettings.LanguageVI.Id;
                return _propertyService.GetValueAsync<int>("Language");
            }
        }
        
        public double QuantityValue => NumberHelpers.ConvertToDouble(Quantity);
        public double RemainingQtyValue => NumberHelpers.ConvertToDouble(RemainingQty);
        public double TradeQtyValue => NumberHelpers.ConvertToDouble(TradeQty);

        /// <summary>
        /// Turns a null ConditionType into an empty string, so bindings never see null.
        /// </summary>
        public string ConditionTypeValue => !String.IsNullOrEmpty(ConditionType)? ConditionType: "";

        /// <summary>
        /// Any language id other than LanguageVI selects the base field, and only LanguageVI
        /// selects the _Vn one. Each read resolves the property service again.
        /// </summary>
        public string OrderTypeByLangue => CurrentLanguageId != AppSettings.LanguageVI.Id ? OrderType : OrderType_Vn;
        public string StatusByLangue => CurrentLanguageId != AppSettings.LanguageVI.Id?OrderStatus:OrderStatus_Vn;

        public string Message => CurrentLanguageId != AppSettings.LanguageVI.Id? Message_En: Message_Vn;

        public string TradingAccountByLangue =>CurrentLanguageId != AppSettings.LanguageVI.Id? TradingAccount: TradingAccount_Vn;

      
        /// <summary>
        /// Matches BuySell ordinally and case-sensitively: "B" gives the buy green, "S" the sell
        /// red, and anything else ColorPriceDown. BuySell must not be null. Color here is
        /// System.Drawing.Color, from the using.
        /// </summary>
        public Color TextColorItem
        {
            get
            {
                if(BuySell.Equals("B"))
                    return AppConstants.ColorConstants.ColorFENNEVOBuyGreen;
                if(BuySell.Equals("S"))
                    return AppConstants.ColorConstants.ColorFENNEVOSellRed;
                return AppConstants.ColorConstants.ColorPriceDown;
            }
        }
      
    }
}
