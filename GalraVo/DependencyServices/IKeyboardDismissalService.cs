/*
 * A single call that hides the on-screen keyboard on the current platform.
 */
namespace GalraVo.DependencyServices
{
    public interface IKeyboardDismissalService
    {
        void DismissKeyboard();
    }
}
