using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Wraps the "Table" array of money transfer requests.
    /// </summary>
    public class MoneyTransferHistoryData
    {
        [JsonProperty("Table")]
        public IEnumerable<MoneyTransferHistoryDto> Table { get; set; }
    }
}
