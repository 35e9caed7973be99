// Stands in for the Android API (Mono.Android): android.view.View; nothing is drawn, so no native view exists and none holds a window.
using Android.OS;

namespace Android.Views
{
    public class View : Java.Lang.Object
    {
        protected View()
        {
        }

        /// <summary>The token of the window the view is attached to: none here.</summary>
        public virtual IBinder WindowToken => null;
    }
}
