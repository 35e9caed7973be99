// Stands in for the Android API (Mono.Android): the [Activity] enums ConfigChanges and ScreenOrientation (a few members).
namespace Android.Content.PM
{
    [System.Flags]
    public enum ConfigChanges
    {
        Locale = 4,
        Keyboard = 16,
        KeyboardHidden = 32,
        Orientation = 128,
        ScreenLayout = 256,
        UiMode = 512,
        ScreenSize = 1024,
        SmallestScreenSize = 2048,
        Density = 4096,
    }

    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
        User = 2,
        Sensor = 4,
        FullSensor = 10,
        Locked = 14,
    }
}
