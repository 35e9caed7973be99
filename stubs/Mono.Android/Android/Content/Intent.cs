// Stands in for the Android API (Mono.Android): android.content.Intent, a request to start an activity (an action on some data).
using Android.Content.PM;

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }

        /// <summary>The installed activity that would handle the intent, or null when no app on the phone does.</summary>
        public ComponentName ResolveActivity(PackageManager pm) => pm.Resolve(this)?.Component;

        public override string ToString() =>
            "Intent { " + (Action != null ? "act=" + Action : "") + (Data != null ? " dat=" + Data : "") + " }";
    }
}
