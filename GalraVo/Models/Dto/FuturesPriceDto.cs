using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Quote of one futures contract: its code and the quote fields keyed by their
    /// FutureGatewayDictionary positions.
    /// </summary>
    public class FuturesPriceDto
    {
        [JsonProperty("StockCode")]
        public string StockCode { get; set; }

        [JsonProperty("Info")]
        public Dictionary<int, string> Info { get; set; } = new Dictionary<int, string>();
    }
}
