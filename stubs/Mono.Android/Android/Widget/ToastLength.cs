// Stands in for the Android API (Mono.Android): Android.Widget, of which nothing is drawn; only this enum is declared.
namespace Android.Widget
{
    public enum ToastLength
    {
        Short = 0,
        Long = 1,
    }
}
