/*
 * A single call that starts the platform's app-rating flow.
 */
namespace GalraVo.DependencyServices
{
    public interface IHandleRateApp
    {
        void RateApp ();
    }
}
