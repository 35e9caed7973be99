/*
 * Holds one stock balance row per contract, with ClientCode, ContractNo, Scrip and the quantity
 * fields all kept as strings.
 */
namespace GalraVo.Models
{
    public class ListAllStockBalance
    {
        public string ClientCode { get; set; }
        public string ContractNo { get; set; }
        public string Scrip { get; set; }
        public string ContractDate { get; set; }
        /// <summary>
        /// CurrentQuantity and PayPending are strings, so summing them needs parsing first.
        /// </summary>
        public string CurrentQuantity { get; set; }
        public string PayPending { get; set; }
        public string HTVRate { get; set; }
        public string ContractType { get; set; }
        public string Exchange { get; set; }
    }
}
