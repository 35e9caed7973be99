/*
 * Reads futures price rows with the two-letter keys Sy, Ex, Re, Ce and Fl into text properties.
 * The table's Data property has no attribute and binds by its name.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto.LivePriceModel
{
    public class CacheFuturesPriceTable
    {
        public IEnumerable<CacheFuturesPriceDto> Data { get; set; }
    }

    public class CacheFuturesPriceDto
    {
        [JsonProperty("Sy")]
        public string StockCode { set; get; }

        [JsonProperty("Ex")]
        public string ExChange { set; get; }



        [JsonProperty("Re")]
        public string RefPrice { set; get; }

        [JsonProperty("Ce")]
        public string CeilingPrice { set; get; }

        [JsonProperty("Fl")]
        public string FloorPrice { set; get; }
    }
}
