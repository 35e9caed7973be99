// Stands in for the Android API (Mono.Android): android.os.IBinder, a handle such as a window's token (declared, not filled in).
namespace Android.OS
{
    public interface IBinder
    {
    }
}
