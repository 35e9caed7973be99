/*
 * Holds one availability row by StockType and Scrip, with open, pending and available quantities
 * as strings.
 */
namespace GalraVo.Models
{
    public class StockAvailableDetails
    {
        public string StockType { get; set; }
        public string Scrip { get; set; }
        public string OpenQuantity { get; set; }
        public string PendingQuantity { get; set; }
        public string AvailableQuantity { get; set; }
    }
}
