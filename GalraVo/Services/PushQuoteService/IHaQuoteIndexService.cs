namespace GalraVo.Services.PushQuoteService
{
    /// <summary>
    /// The HNX index hub.
    /// </summary>
    public interface IHaQuoteIndexService : IQuoteIndexService
    {
    }
}
