/*
 * Maps the PRODUCTTYPE and STATUS JSON keys of a product entry onto lower-case properties.
 */
using Newtonsoft.Json;

namespace GalraVo.Models.StockGatewayModel
{
    public class ProductInfo
    {
        [JsonProperty(PropertyName = "PRODUCTTYPE")]
        public string product { get; set; }

        [JsonProperty(PropertyName = "STATUS")]
        public string status { get; set; }
    }
}
