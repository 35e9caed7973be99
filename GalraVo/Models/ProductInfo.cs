/*
 * Pairs a product string with its status string, bound to JSON by property name.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class ProductInfo
    {
        public string product { get; set; }

        public string status { get; set; }
    }
}
