/*
 * Version checks: the installed version, as both a property and a method; the latest version for
 * this app or a named one; opening the store; and comparing against a given version string.
 */
using System.Threading.Tasks;

namespace GalraVo.DependencyServices
{ 
    public interface IHandleLastestVersion
    {
        string InstalledVersionNumber { get; }

        Task<bool> IsUsingLatestVersion();

        Task<string> GetLatestVersionNumber();

        Task<string> GetLatestVersionNumber(string appName);

        Task OpenAppInStore();

        Task OpenAppInStore(string appName);

        bool CompareVersionNumber(string versionNumberCompare);

        string GetInstalledVersionNumber();
    }
}
