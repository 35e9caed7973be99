/*
 * Declares a version lookup by platform string and a call that opens the store.
 */
using System.Threading.Tasks;

namespace GalraVo.Services.Version
{
    public interface IVersionService
    {
        Task<string> GetVersion(string platform);

        Task OpenStore();
    }
}
