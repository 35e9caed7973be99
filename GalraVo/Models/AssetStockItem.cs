/*
 * Holds one holding row per symbol, with every field except symbol already numeric as a double
 * rather than as a string.
 */
namespace GalraVo.Models
{
    /// <summary>
    /// Names such as Imcome and Rate_Imcome are kept as spelled, and renaming one changes the name
    /// it binds to when deserialized by name.
    /// </summary>
    public class AssetStockItem
    {
        public string symbol { get; set; }
        public double VAL { get; set; }
        public double RE { get; set; }
        public double MO { get; set; }
        public double stockt0 { get; set; }
        public double stockt1 { get; set; }
        public double stockt2 { get; set; }
        public double PendingQtty { get; set; }
        public double Available_Qty { get; set; }
        public double Lastest_Price { get; set; }
        public double Total_Lastest_Price { get; set; }
        public double AvgPrice { get; set; }
        public double Total_AvgPrice { get; set; }
        public double Imcome { get; set; }
        public double Rate_Imcome { get; set; }
    }
}
