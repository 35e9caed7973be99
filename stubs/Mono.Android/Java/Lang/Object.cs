// Stands in for the Android API (Mono.Android): java.lang.Object, the base of the Java objects the app is handed (system services).
namespace Java.Lang
{
    public class Object
    {
    }
}
