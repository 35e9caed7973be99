// Stands in for the Android API (Mono.Android): android.content.ActivityNotFoundException, thrown when no app handles a started intent.
namespace Android.Content
{
    public class ActivityNotFoundException : Java.Lang.RuntimeException
    {
        public ActivityNotFoundException() { }
        public ActivityNotFoundException(string message) : base(message) { }
    }
}
