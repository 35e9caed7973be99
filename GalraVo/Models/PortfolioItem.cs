/*
 * Describes one portfolio holding; quantity, prices and gain/loss percentage are all stored as
 * strings.
 */
namespace GalraVo.Models
{
    public class PortfolioItem
    {
        public string Symbol { get; set; }
        public string Qty { get; set; }
        public string LastPrice { get; set; }
        public string AvgPrice { get; set; }
        public string Group { get; set; }
        public string PercentGL { get; set; }
    }
}
