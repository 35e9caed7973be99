using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Wraps the "Table" array of futures gateway error codes.
    /// </summary>
    public class ErrorCodeTable
    {
        [JsonProperty("Table")]
        public IList<ErrorCodeDto> Table { get; set; }
    }
}
