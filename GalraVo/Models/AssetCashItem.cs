/*
 * Holds one cash balance row, with an integer CashType and every other value, T0, T1 and T2
 * included, as a double.
 */
namespace GalraVo.Models
{
    public class AssetCashItem
    {
        public int CashType { get; set; }
        public double AvailableCash { get; set; }
        public double T0 { get; set; }
        public double T1 { get; set; }
        public double T2 { get; set; }
        public double Dividend { get; set; }
        public double TotalCash { get; set; }
        
    }
}
