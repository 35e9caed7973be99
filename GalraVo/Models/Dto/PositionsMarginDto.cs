using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Data of the report/detail reply: margin rows in "Table" and position rows in "Table1".
    /// </summary>
    public class PositionsMarginDto
    {
        [JsonProperty("Table")]
        public IEnumerable<MarginDto> Table { get; set; }
        [JsonProperty("Table1")]
        public IEnumerable<PositionsDto> Table1 { get; set; }
    }
}
