namespace GalraVo.Models.Dto.Sliders
{
    /// <summary>
    /// A contract the account may trade, with the largest quantities it can still buy or sell,
    /// kept as strings.
    /// </summary>
    public class PositionDto
    {
        public string Symbol { get; set; }
        public string MaxBuyQty { get; set; }
        public string MaxSellQty { get; set; }
    }
}
