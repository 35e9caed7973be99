/*
 * Binds the pending-order list response, whose JSON holds a Table array of orders and a Table1
 * array of NewData strings. PendingOrderDto normalizes id and quantity text through NumberHelpers
 * on read and sets IsBuy from the side code. PendingOrderExtend adds a note, an error code and
 * condition-type display rules that match those of DetailPendingOrderExtend.
 */
using System;
using System.Collections.Generic;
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
    public class PendingOrder
    {
        [JsonProperty("Table")]
        public IEnumerable<PendingOrderDto> Table { get; set; }
        [JsonProperty("Table1")]
        public IEnumerable<PendingOrderDto1> Table1 { get; set; }
    }
    public class PendingOrderDto: ItemModel
    {
        private string _orderID;
        /// <summary>
        /// Every read converts the stored id to a double and back to text, so it comes back in the
        /// double's text form.
        /// </summary>
        [JsonProperty("AORDERID")]
        public string OrderID { get => NumberHelpers.ConvertToDouble(_orderID).ToString(); set => SetProperty(ref _orderID, value); }
        [JsonProperty("ASTOCKCODE")]
        public string Symbol { get; set; }
        private string _buySell;
        /// <summary>
        /// Only "S" clears IsBuy; every other value, null included, sets it.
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
        /// Quantity and ATranID read back the same way as OrderID.
        /// </summary>
        [JsonProperty("AREMAININGQTY")]
        public string Quantity { get => NumberHelpers.ConvertToDouble(_quantity).ToString(); set => SetProperty(ref _quantity, value); }
        [JsonProperty("APRICE")]
        public string Price { get; set; }
        private string _aTranID;
        [JsonProperty("ATRANID")]
        public string ATranID { get => NumberHelpers.ConvertToDouble(_aTranID).ToString(); set => SetProperty(ref _aTranID, value); }
        [JsonProperty("ADATETIME")]
        public string DateTime { get; set; }

        [JsonProperty("AADJPRICE")]
        public string AdjPrice { get; set; }
        [JsonProperty("ACONDITIONTYPE")]
        public string ConditionType { get; set; }

        [JsonProperty("APRICETYPE")]
        public string PriceType { get; set; }

        [JsonProperty("TRANID")]
        public string TranID { get; set; }

        [JsonProperty("AORDERSTATUS")]
        public string OrderStatus { get; set; }
    }


    public class PendingOrderDto1
    {
        [JsonProperty("NewData")]
        public string NewData { get; set; }
    }

    public class PendingOrderExtend: PendingOrderDto
    {
        private string note;
        public string Note { get => note; set => SetProperty(ref note, value); }
        public long ErrorCode { get; set; }

        private string _newQuantity;
        private string _newPrice;
        private long range;
        /// <summary>
        /// Turns a null ConditionType into an empty string for display.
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
        /// Joins a resource prefix, a space and the condition type, or gives a second resource text
        /// when there is no condition type.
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
        /// Empty text maps to NORMAL, and exact matches with three resource strings map to BB, UP
        /// and DOWN. Any other non-empty text, even an unrecognized value, maps to OCO.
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
    }
}
