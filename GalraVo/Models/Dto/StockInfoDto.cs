namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Trading limits of one futures contract: reference, ceiling and floor prices, price step,
    /// quantity limit and the current session.
    /// </summary>
    public class StockInfoDto
    {
        public string StockCode { get; set; }

        public double RefPrice { get; set; }

        public double CeilPrice { get; set; }

        public double FloorPrice { get; set; }

        public double PriceUnit { get; set; }

        public double Limit { get; set; }

        public string TableSession { get; set; }
    }
}
