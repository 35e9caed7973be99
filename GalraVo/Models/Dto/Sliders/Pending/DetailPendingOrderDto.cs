/*
 * Binds the detail of one pending order from upper-case JSON keys and adds display rules.
 * DetailPendingOrderDto sets IsBuy from the side code and re-formats quantity and transaction id
 * through NumberHelpers on each read. DetailPendingOrderExtend adds an editable note and an error
 * code. It also maps the condition type text to a ConditionType value and picks the order status
 * for the saved language.
 */
using System;
using GalraVo.Models.Enums;
using Xamarin.Forms;
using Newtonsoft.Json;
using GalraVo.Configurations;
using Prism.Ioc;
using GalraVo.Core;
using GalraVo.Resources;
using GalraVo.Helpers;
using Prism;

namespace GalraVo.Models.Dto.Sliders.Pending
{
    public class DetailPendingOrderDto: ItemModel
    {
        [JsonProperty("ASTOCKCODE")]
        public string Symbol { get; set; }
        private string _buySell;
        /// <summary>
        /// Setting the side also sets IsBuy. Only "S" gives false, so "B", any other code, null or
        /// empty all count as a buy.
        /// </summary>
        [JsonProperty("ABUYSELL")]
		public string BuySell { get => _buySell; set
            {
                _buySell = value;
                if (_buySell == "S")
                    IsBuy = false;
                else IsBuy = true;
            } }
        private string _quantity;
        /// <summary>
        /// Stored raw through SetProperty. Every read converts it with
        /// NumberHelpers.ConvertToDouble and back to text, so reads return the double's text form
        /// rather than the stored string.
        /// </summary>
        [JsonProperty("AREMAININGQTY")]
        public string Quantity { get => NumberHelpers.ConvertToDouble(_quantity).ToString(); set => SetProperty(ref _quantity, value); }
        [JsonProperty("APRICE")]
        public string Price { get; set; }
        private string _aTranID;
        /// <summary>
        /// Read back the same way as Quantity.
        /// </summary>
        [JsonProperty("ATRANID")]
        public string ATranID { get => NumberHelpers.ConvertToDouble(_aTranID).ToString(); set => SetProperty(ref _aTranID, value); }
        [JsonProperty("ADATETIME")]
        public string DateTime { get; set; }

        [JsonProperty("AADJPRICE")]
        public string AdjPrice { get; set; }
        [JsonProperty("ACONDITIONTYPE")]
        public string ConditionType { get; set; }
        [JsonProperty("ACONDID")]
        public string CondID { get; set; }
        [JsonProperty("ATAKEPROFIT")]
        public string TakeProfit { get; set; }
        [JsonProperty("ACONDITIONPRICE")]
        public string ConditionPrice { get; set; }
        [JsonProperty("TRANID")]
        public string TranID { get; set; }

        [JsonProperty("AORDERSTATUS")]
        public string OrderStatus { get; set; }  
        
        [JsonProperty("AORDERSTATUS_VN")]
        public string OrderStatus_VN { get; set; }
        [JsonProperty("APRICETYPE")]
        public string PriceType { get; set; }

    }


    public class DetailPendingOrderExtend: DetailPendingOrderDto
    {
        private string note;
        public string Note { get => note; set => SetProperty(ref note, value); }
        public long ErrorCode { get; set; }
        private string _newQuantity;
        private string _newPrice;
        private long range;
        /// <summary>
        /// Gives an empty string in place of a null ConditionType.
        /// </summary>
        public string ConditionTypeValue { get
            {
                if (!string.IsNullOrEmpty(ConditionType))
                {
                    return ConditionType;
                }
                else
                    return "";
            }
        }
        /// <summary>
        /// With a condition type, returns one resource text followed by a space and the type.
        /// Without one, returns another resource text.
        /// </summary>
        public string ShowCondititonType
        {
            get
            {
                if (!string.IsNullOrEmpty(ConditionType))
                {
                    return string.Format(AppResources._1277 + " {0}", ConditionType);
                }
                else
                    return AppResources._1269;
            }
        }

        /// <summary>
        /// A missing condition type gives NORMAL. Otherwise the text is compared exactly with three
        /// resource strings for BB, UP and DOWN, and any other text falls through to OCO.
        /// </summary>
        public ConditionType TypeOrder
        {
            get
            {
                if (string.IsNullOrEmpty(ConditionType))
                    return Enums.ConditionType.NORMAL;
                else
                {
                    if (ConditionType == AppResources._1293)
                        return Enums.ConditionType.BB;
                    if (ConditionType == AppResources._1291)
                        return Enums.ConditionType.UP;

                    if (ConditionType == AppResources._1292)
                        return Enums.ConditionType.DOWN;
                }
                return Enums.ConditionType.OCO;
            }
        }
        public string ShowOrderStatus
        {
            get
            {
                // Resolves the property service from the App container on every read, so
                // Application.Current must be App or the cast throws.
                var propsService = ((App)Xamarin.Forms.Application.Current).Container.Resolve<IPropertyService>();
                // A missing Language setting counts as Vietnamese. Only the Vietnamese id shows
                // OrderStatus_VN, and every other id shows OrderStatus.
                int lng = propsService.Exists("Language") ? propsService.GetValueAsync<int>("Language") : AppSettings.LanguageVI.Id;
                if (lng == AppSettings.LanguageVI.Id)
                {
                    return OrderStatus_VN;
                }
                else
                {
                    return OrderStatus;
                }
            }
        }
    }
}
