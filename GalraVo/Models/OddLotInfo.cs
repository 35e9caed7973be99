/*
 * Holds six string fields for one row: ClientCode, Stock, Exchange, Quantity, HoldingQuantity and
 * Price.
 */
namespace GalraVo.Models
{
    public class OddLotInfo
    {
        public string ClientCode { get; set; }
        public string Stock { get; set; }
        public string Exchange { get; set; }
        public string Quantity { get; set; }
        public string HoldingQuantity { get; set; }
        public string Price { get; set; }
    }
}
