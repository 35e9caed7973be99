/*
 * Carries a client's balance figures as strings, from LedgerBalance and CashAdvance through
 * RemainingQuota, and nothing here parses or checks them.
 */
using Newtonsoft.Json;

namespace GalraVo.Models
{
    /// <summary>
    /// Newtonsoft is imported but no attributes are used, so JSON keys bind to these property
    /// names, adhoc and acashtransfer included.
    /// </summary>
    public class ClientBalanceDetails
    {
        public string LedgerBalance { get; set; }
        public string CashAdvance { get; set; }
        
        public string adhoc { get; set; }
        
        public string acashtransfer { get; set; }
        public string CashTrading { get; set; }
        public string PTG { get; set; }
        
        public string TMCTC { get; set; }
        
        public string SDCTC { get; set; }
        
        public string SDCTGD { get; set; }
        public string StockVal { get; set; }
        
        public string TienMarpro { get; set; }
        public string TienMarginDangGiaoDich { get; set; }
        public string TienDaSuDung { get; set; }
        public string RemainingQuota { get; set; }
    }
}
