/*
 * Holds one saved template: ID, template_name, a tickers_list string and a default_MarketWatch
 * string, bound by property name.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class TEMPLATE_GET_INFO
    {
        public string ID { get; set; }
        public string template_name { get; set; }
        public string tickers_list { get; set; }
        public string default_MarketWatch { get; set; }
    }
}
