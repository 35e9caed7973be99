/*
 * Holds one advance row, with contract date, contract number and settle date as strings and the
 * amounts as doubles.
 */
namespace GalraVo.Models
{
    public class AdvanceLstItem
    {
        public string contractDate { get; set; }
        public string contractNumber { get; set; }
        public double TotalAmount { get; set; }
        public double advFree { get; set; }
        public double advFee { get; set; }
        public double advAmount { get; set; }
        public string settleDate { get; set; }
    }
}
