namespace GalraVo.Models.Dto.Sliders
{
    /// <summary>
    /// Futures account money figures (derivatives cash, VSD deposit and open-position profit or
    /// loss), kept as the strings the gateway sends.
    /// </summary>
    public class AssetFutureDto
    {
        public string Dfpts { get; set; }
        public string Dvsd { get; set; }
        public string ProfitLossPos { get; set; }
    }
}
