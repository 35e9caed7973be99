/*
 * Describes one cash transfer, with every field, Quantity and DateEffect included, kept as a
 * string.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    /// <summary>
    /// No JsonProperty attributes are used, so Newtonsoft matches JSON keys to these property names
    /// as written.
    /// </summary>
    public class CashTransferInfo
    {
        public string TransId { get; set; }
        public string Quantity { get; set; }
        public string DateEffect { get; set; }
        public string RcvAcc { get; set; }
        public string RcvName { get; set; }
        public string BankRcv { get; set; }
        public string TransStatus { get; set; }
        public string TransStatusDetails { get; set; }
        public string Comment { get; set; }
        public string TransInformation { get; set; }
    }
}
