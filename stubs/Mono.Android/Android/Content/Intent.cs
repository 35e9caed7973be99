// Stands in for the Android API (Mono.Android): android.content.Intent, a request to start an activity (an action on some data, with extras), and its ActivityFlags.
using System.Collections.Generic;
using Android.Content.PM;

namespace Android.Content
{
    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";

        private readonly Dictionary<string, string> _extras = new Dictionary<string, string>();

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public string Action { get; }

        public Android.Net.Uri Data { get; }

        /// <summary>How the activity is to start (a new task, ...); the phone starts it the same way whatever they say.</summary>
        public ActivityFlags Flags { get; private set; }

        public Intent PutExtra(string name, string value)
        {
            _extras[name] = value;
            return this;
        }

        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var value) ? value : null;

        public Intent AddFlags(ActivityFlags flags)
        {
            Flags |= flags;
            return this;
        }

        /// <summary>The installed activity that would handle the intent, or null when no app on the phone does.</summary>
        public ComponentName ResolveActivity(PackageManager pm) => pm.Resolve(this)?.Component;

        public override string ToString() =>
            "Intent { " + (Action != null ? "act=" + Action : "") + (Data != null ? " dat=" + Data : "") + " }";
    }

    [System.Flags]
    public enum ActivityFlags
    {
        NewTask = 0x10000000,
    }
}
