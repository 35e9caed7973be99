// Stands in for the Android API (Mono.Android): android.content.ComponentName, the package and class of an activity.
namespace Android.Content
{
    public sealed class ComponentName
    {
        private readonly string _package;
        private readonly string _class;

        public ComponentName(string pkg, string cls)
        {
            _package = pkg;
            _class = cls;
        }

        public override string ToString() => "ComponentInfo{" + _package + "/" + _class + "}";
    }
}
