// Stands in for the Android API (Mono.Android): android.content.res.Configuration (declared, not filled in).
namespace Android.Content.Res
{
    public class Configuration
    {
    }
}
