/*
 * Reads the Time string and the Data array, where each entry's HNXDSAll value is kept as one
 * string in StockCodeList.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto.LivePriceModel
{
    public class BasketDSDto
    {
        [JsonProperty("Time")]
        public string Time { get; set; }

        [JsonProperty("Data")]
        public IEnumerable<BasketDSSub> Data { get; set; }
    }
    public class BasketDSSub
    {
        [JsonProperty("HNXDSAll")]
        public string StockCodeList { get; set; }
    }
}
