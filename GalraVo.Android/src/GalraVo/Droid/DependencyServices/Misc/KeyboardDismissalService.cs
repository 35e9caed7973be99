using Android.Content;
using Android.Views.InputMethods;
using GalraVo.DependencyServices;
using GalraVo.Droid.DependencyServices.Misc;

[assembly: Xamarin.Forms.Dependency(typeof(KeyboardDismissalService))]

namespace GalraVo.Droid.DependencyServices.Misc
{
    /// <summary>
    /// Hides the soft keyboard of the view that has the focus in the running activity.
    /// </summary>
    public class KeyboardDismissalService : IKeyboardDismissalService
    {
        public void DismissKeyboard()
        {
            var activity = MainActivity.Instance;
            var focused = activity.CurrentFocus;
            // No view has the focus, so no keyboard is up.
            if (focused == null)
                return;
            var inputMethodManager = (InputMethodManager)activity.GetSystemService(Context.InputMethodService);
            inputMethodManager.HideSoftInputFromWindow(focused.WindowToken, HideSoftInputFlags.None);
        }
    }
}
