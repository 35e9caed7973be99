using System.Collections.Generic;
using GalraVo.Models.Dto.Sliders;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Data of the report/cash reply: {"Table":[AssetFutureDto]}; only the first row is used.
    /// </summary>
    public class AssetFutureDtoTemplate
    {
        [JsonProperty("Table")]
        public IEnumerable<AssetFutureDto> Table { get; set; }
    }
}
