namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Pairs a futures contract code with the rolling derivatives code the chart uses for it.
    /// </summary>
    public class ChartObjDto
    {
        public string StockCode { get; set; }

        public string DerivativesCode { get; set; }
    }
}
