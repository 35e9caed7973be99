namespace GalraVo.Models.Dto
{
    /// <summary>
    /// Market status answer of the futures data feed; nothing reads its content.
    /// </summary>
    public class MarketStatusModelDto
    {
    }
}
