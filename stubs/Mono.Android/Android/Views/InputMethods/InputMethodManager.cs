// Stands in for the Android API (Mono.Android): android.view.inputmethod.InputMethodManager, the soft keyboard, which the phone never shows (text comes in through "type").
using Android.OS;

namespace Android.Views.InputMethods
{
    public sealed class InputMethodManager : Java.Lang.Object
    {
        internal static readonly InputMethodManager Phone = new InputMethodManager();

        private InputMethodManager()
        {
        }

        /// <summary>Hides the soft keyboard shown for that window; false, since none is shown.</summary>
        public bool HideSoftInputFromWindow(IBinder windowToken, HideSoftInputFlags flags) => false;
    }

    [System.Flags]
    public enum HideSoftInputFlags
    {
        None = 0,
    }
}
