/*
 * Holds three strings, avail_tradingcash, acashadvance and RemainingQuota, bound to JSON keys by
 * property name.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    public class ClientCashMarPro
    {
        public string avail_tradingcash { get; set; }
        public string acashadvance { get; set; }
        public string RemainingQuota { get; set; }
    }
}
