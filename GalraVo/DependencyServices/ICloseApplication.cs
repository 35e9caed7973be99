/*
 * A single operation that asks the platform implementation to close the app.
 */
namespace GalraVo.DependencyServices
{
    public interface ICloseApplication
    {
        void CloseApp();
    }
}
