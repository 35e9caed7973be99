// Stands in for the Android API (Mono.Android): Android.Views, of which nothing is drawn; only this enum is declared.
namespace Android.Views
{
    [System.Flags]
    public enum WindowManagerFlags
    {
        KeepScreenOn = 128,
        Fullscreen = 1024,
    }
}
