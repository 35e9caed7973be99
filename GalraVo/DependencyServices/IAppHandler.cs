/*
 * LaunchApp opens a URI and returns a bool result; LaunchStore opens the store.
 */
using System.Threading.Tasks;

namespace GalraVo.DependencyServices
{
    public interface IAppHandler
    {
        Task<bool> LaunchApp(string uri);
        Task LaunchStore();
    }
}
