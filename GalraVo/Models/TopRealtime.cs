/*
 * Holds one stock's realtime quote as strings deserialized from short JSON keys, and derives
 * numeric values and display colors from them. Each *Value property parses its string through
 * NumberHelpers.ConvertToDouble on every read. The Color properties compare those parsed values
 * with the ceiling, reference and floor prices. Nothing is cached, so changing a string property
 * changes the next color read.
 */
using System.Drawing;
using GalraVo.Configurations;
using GalraVo.Helpers;
using GalraVo.Models.Dto;
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class TopRealtime
    {
        /// <summary>
        /// The JsonProperty names must match the feed's keys as spelled, "sRefercence" for RefPrice
        /// included.
        /// </summary>
        [JsonProperty("sCode")]
        public string StockCode { get; set; }
        [JsonProperty("sCeiling")]
        public string CeilingPrice { get; set; }
        [JsonProperty("sFloor")]
        public string FloorPrice { get; set; }
        [JsonProperty("sRefercence")]
        public string RefPrice { get; set; }
        [JsonProperty("sOpen")]
        public string OpenPrice { get; set; }
        [JsonProperty("sClose")]
        public string ClosePrice { get; set; }
        [JsonProperty("sAverage")]
        public string AveragePrice { get; set; }
        
        [JsonProperty("sHighest")]
        public string HighestPrice { get; set; }
        [JsonProperty("sLowest")]
        public string LowestPrice { get; set; }
        [JsonProperty("sChange")]
        public string ChangePrice { get; set; }
        [JsonProperty("sChangePercent")]
        public string ChangePctPrice { get; set; }

        [JsonProperty("sTotalShares")]
        public string TotalShares { get; set; }
        [JsonProperty("sTotalValue")]
        public string TotalValue { get; set; }

        /// <summary>
        /// Checks run in a fixed order and the first match wins: equal to ceiling, then equal to
        /// reference, then equal to floor, then above reference, and anything left is
        /// ColorPriceDown. With reference 10000, ceiling 10700 and floor 9300, an open of 10700
        /// gets the ceiling color even though it is also above reference, 10200 gives ColorPriceUp,
        /// and 9800 gives ColorPriceDown.
        /// </summary>
        public Color ColorOpen
        {
            get
            {
                if(OpenPriceValue == CeilingPriceValue)
                    return AppConstants.ColorConstants.ColorCeilPrice;
                if(OpenPriceValue == RefPriceValue)
                    return AppConstants.ColorConstants.ColorRefPrice;
                if(OpenPriceValue == FloorPriceValue)
                    return AppConstants.ColorConstants.ColorFloorPrice;
                if(OpenPriceValue > RefPriceValue)
                    return AppConstants.ColorConstants.ColorPriceUp;
                return AppConstants.ColorConstants.ColorPriceDown;
            }
        }
        /// <summary>
        /// Applies the same ordered checks as ColorOpen to ClosePriceValue.
        /// </summary>
        public Color ColorClose
        {
            get
            {
                if(ClosePriceValue == CeilingPriceValue)
                    return AppConstants.ColorConstants.ColorCeilPrice;
                if(ClosePriceValue == RefPriceValue)
                    return AppConstants.ColorConstants.ColorRefPrice;
                if(ClosePriceValue == FloorPriceValue)
                    return AppConstants.ColorConstants.ColorFloorPrice;
                if(ClosePriceValue > RefPriceValue)
                    return AppConstants.ColorConstants.ColorPriceUp;
                return AppConstants.ColorConstants.ColorPriceDown;
            }
        }
        /// <summary>
        /// Applies the same ordered checks to HighestPriceValue.
        /// </summary>
        public Color ColorHighest
        {
            get
            {
                if(HighestPriceValue == CeilingPriceValue)
                    return AppConstants.ColorConstants.ColorCeilPrice;
                if(HighestPriceValue == RefPriceValue)
                    return AppConstants.ColorConstants.ColorRefPrice;
                if(HighestPriceValue == FloorPriceValue)
                    return AppConstants.ColorConstants.ColorFloorPrice;
                if(HighestPriceValue > RefPriceValue)
                    return AppConstants.ColorConstants.ColorPriceUp;
                return AppConstants.ColorConstants.ColorPriceDown;
            }
        }
        /// <summary>
        /// Applies the same checks to LowestPriceValue. Equality is an exact double comparison, so
        /// a value must parse to the identical number to take the ceiling, reference or floor
        /// branch.
        /// </summary>
        public Color ColorLowest
        {
            get
            {
                if(LowestPriceValue == CeilingPriceValue)
                    return AppConstants.ColorConstants.ColorCeilPrice;
                if(LowestPriceValue == RefPriceValue)
                    return AppConstants.ColorConstants.ColorRefPrice;
                if(LowestPriceValue == FloorPriceValue)
                    return AppConstants.ColorConstants.ColorFloorPrice;
                if(LowestPriceValue > RefPriceValue)
                    return AppConstants.ColorConstants.ColorPriceUp;
                return AppConstants.ColorConstants.ColorPriceDown;
            }
        }
        
        /// <summary>
        /// Uses only the sign of ChangeValue: positive gives ColorPriceUp, negative gives
        /// ColorPriceDown, and exactly zero gives ColorRefPrice. ChangePctValue plays no part.
        /// </summary>
        public Color ColorChange
        {
            get
            {
                if(ChangeValue > 0)
                    return AppConstants.ColorConstants.ColorPriceUp;
                if(ChangeValue < 0)
                    return AppConstants.ColorConstants.ColorPriceDown;
                return AppConstants.ColorConstants.ColorRefPrice;
            }
        }
        
        /// <summary>
        /// These are read-only parsed views of the string fields with no setters, so
        /// deserialization fills only the strings and these values follow from them.
        /// </summary>
        public double CeilingPriceValue => NumberHelpers.ConvertToDouble(CeilingPrice);
        public double FloorPriceValue => NumberHelpers.ConvertToDouble(FloorPrice);
        public double RefPriceValue => NumberHelpers.ConvertToDouble(RefPrice);
        public double OpenPriceValue => NumberHelpers.ConvertToDouble(OpenPrice);
        public double ClosePriceValue => NumberHelpers.ConvertToDouble(ClosePrice);
        public double HighestPriceValue => NumberHelpers.ConvertToDouble(HighestPrice);
        public double LowestPriceValue => NumberHelpers.ConvertToDouble(LowestPrice);
        public double ChangeValue => NumberHelpers.ConvertToDouble(ChangePrice);
        public double ChangePctValue => NumberHelpers.ConvertToDouble(ChangePctPrice);
    }
}
