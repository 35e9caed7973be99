using System.Collections.Generic;
using Newtonsoft.Json;

namespace GalraVo.Models.Dto.Sliders.Pending
{
    /// <summary>
    /// Data of the report/client_activity_detail reply: {"Table":[DetailPendingOrderDto]}.
    /// </summary>
    public class DetailPendingOrder
    {
        [JsonProperty("Table")]
        public IEnumerable<DetailPendingOrderDto> Table { get; set; }
    }
}
