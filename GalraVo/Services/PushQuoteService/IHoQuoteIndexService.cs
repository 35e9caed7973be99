namespace GalraVo.Services.PushQuoteService
{
    /// <summary>
    /// The HSX index hub, which also pushes the market status.
    /// </summary>
    public interface IHoQuoteIndexService : IQuoteIndexService
    {
    }
}
