using System.Collections.Generic;
using GalraVo.Models.Dto.Sliders;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Data of the report/curr_margin reply: the account's money figures and the contracts it
    /// can trade with their buy and sell limits.
    /// </summary>
    public class AssetPositionDto
    {
        [JsonProperty("ListAssets")]
        public IEnumerable<AssetFutureDto> ListAssets { get; set; }
        [JsonProperty("ListSymbols")]
        public IEnumerable<PositionDto> ListSymbols { get; set; }
    }
}
