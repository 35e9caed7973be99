// Stands in for the Android API (Mono.Android): [ContentProvider], the manifest entry of a content provider.
using System;

namespace Android.Content
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = false)]
    public sealed class ContentProviderAttribute : Attribute
    {
        public ContentProviderAttribute(string[] authorities) => Authorities = authorities;

        public string[] Authorities { get; }
        public bool Enabled { get; set; } = true;
        public bool Exported { get; set; }
        public bool MultiProcess { get; set; }
        public string Name { get; set; }
    }
}
