// Stands in for the Android API (Mono.Android): android.app.Activity; the phone creates the launcher activity and calls PerformCreate.
using Android.Content.PM;
using Android.OS;
using Android.Views;

namespace Android.App
{
    public class Activity : Android.Content.Context
    {
        /// <summary>Android's part of the start: what the system does to launch the activity.</summary>
        public void PerformCreate(Bundle savedInstanceState) => OnCreate(savedInstanceState);

        protected virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        /// <summary>The orientation the activity asks the screen for; Unspecified until it asks.</summary>
        public virtual ScreenOrientation RequestedOrientation { get; set; } = ScreenOrientation.Unspecified;

        /// <summary>The native view that has the focus: none, since nothing is drawn.</summary>
        public virtual View CurrentFocus => null;
    }
}
