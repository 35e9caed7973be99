namespace GalraVo.Models.Dto
{
    /// <summary>
    /// One of today's matched trades, all fields as strings.
    /// </summary>
    public class TradeResultDto
    {
        public string Qty { get; set; }
        public string OrderId { get; set; }
        public string TotalVal { get; set; }
        public string OrderNumber { get; set; }
        public string TradeNumber { get; set; }
    }
}
