/*
 * Wraps a JSON result whose Table array holds per-stock price rows. A DTO subclass adds price
 * values scaled down for display.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class CachePriceOrderResource
    {
        [JsonProperty("Table")]
        public IEnumerable<CachePriceOrder> Table { get; set; }
    }

    public class CachePriceOrder
    {
        [JsonProperty("ASTOCKCODE")]
        public string StockCode { get; set; }
        /// <summary>
        /// RefPrice is filled from the ALASTPX key.
        /// </summary>
        [JsonProperty("ALASTPX")]
        public double RefPrice { get; set; }
        [JsonProperty("AHIGHPX")]
        public double CeilPrice { get; set; }
        [JsonProperty("ALOWPX")]
        public double FloorPrice { get; set; }
        [JsonProperty("ASTOCKDESC")]
        public string StockDesc { get; set; }
        [JsonProperty("AEXCHANGE")]
        public string Exchange { get; set; }
        [JsonProperty("ASTOCKTYPE")]
        public long StockType { get; set; }
    }

    public class CachePriceOrderDTO : CachePriceOrder
    {
        #region DTO

        /// <summary>
        /// The raw prices are divided by 1000 as doubles, so a RefPrice of 25300 gives 25.3 and a
        /// raw price of 0 gives 0.
        /// </summary>
        public double RefPriceValue => (RefPrice / 1000);

        public double CeilPriceValue => (CeilPrice / 1000);

        public double FloorPriceValue => (FloorPrice / 1000);

        #endregion
    }
}
