using System.Collections.Generic;
using GalraVo.Models.Dto.Sliders;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Data of the report/order_position reply: {"Table":[PositionDto]}.
    /// </summary>
    public class PositionDtoTemplate
    {
        [JsonProperty("Table")]
        public IEnumerable<PositionDto> Table { get; set; }
    }
}
