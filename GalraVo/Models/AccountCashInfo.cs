/*
 * Holds one client's cash and balance figures as deserialized by Newtonsoft.Json. Every amount is
 * a whole-number long, and each property is bound to an upper-case JSON key by its JsonProperty
 * attribute.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    /// <summary>
    /// Properties can be renamed freely, but the JsonProperty strings must match the incoming keys.
    /// A key that does not match leaves the property at its default: 0 for the amounts, null for
    /// ClientCode.
    /// </summary>
    public class AccountCashInfo
    {
        [JsonProperty("ACLIENTCODE")]
        public string ClientCode { get; set; }

        [JsonProperty("ACASHDEPOSITED")]
        public long CashDeposited { get; set; }

        [JsonProperty("ACASHADVANCE")]
        public long CashAdvance { get; set; }

        [JsonProperty("AADHOCCASH")]
        public long AdHocCash { get; set; }

        [JsonProperty("AMARGINPRO")]
        public long MarginPro { get; set; }

        [JsonProperty("ACASHTRADING")]
        public long CashTrading { get; set; }

        [JsonProperty("ACASHMARGIN")]
        public long CashMargin { get; set; }

        [JsonProperty("ACASHUSED")]
        public long CashUsed { get; set; }

        [JsonProperty("ACASHFEE")]
        public long CashFee { get; set; }

        [JsonProperty("ACASHTRANSFER")]
        public long CashTransfer { get; set; }

        [JsonProperty("TIENMAT")]
        public long Cash { get; set; }

        [JsonProperty("AVAIL_TRADINGCASH")]
        public long AvailTradingCash { get; set; }

        [JsonProperty("AVAIL_STOCKVAL")]
        public long AvailStockValue { get; set; }

        [JsonProperty("AVAIL_TRANSFER")]
        public long AvailTransfer { get; set; }

        [JsonProperty("REMAININGQUOTA")]
        public long RemainingQuota { get; set; }

        [JsonProperty("AVAIL_PLK")]
        public long AvailPlk { get; set; }
    }
}
