using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Wraps the "Table" array of contract trading limits.
    /// </summary>
    public class StockInfoTable
    {
        [JsonProperty("Table")]
        public IList<StockInfoDto> Table { get; set; }
    }
}
