// Stands in for the Android API (Mono.Android): android.os.Bundle, the saved state handed to OnCreate (kept empty here).
namespace Android.OS
{
    public sealed class Bundle
    {
    }
}
