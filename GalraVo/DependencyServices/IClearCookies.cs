/*
 * A single operation that clears stored cookies through a platform implementation.
 */
namespace GalraVo.DependencyServices
{
    public interface IClearCookies
    {
        void Clear();
    }
}
