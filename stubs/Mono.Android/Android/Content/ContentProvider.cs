// Stands in for the Android API (Mono.Android): android.content.ContentProvider; the phone attaches each [ContentProvider] class at start.
using Android.Content.PM;
using Android.Database;
using Android.Net;

namespace Android.Content
{
    public abstract class ContentProvider
    {
        public Context Context { get; private set; }

        /// <summary>
        /// What Android does when it installs the provider: sets its Context, registers it with
        /// the content resolver for each authority in <paramref name="info"/>.Authority
        /// (';'-separated; a later provider of the same authority replaces an earlier one), and
        /// calls OnCreate.
        /// </summary>
        public virtual void AttachInfo(Context context, ProviderInfo info)
        {
            if (Context != null)
                return; // attached once, as on Android
            Context = context;
            if (info?.Authority != null)
                foreach (var authority in info.Authority.Split(';'))
                    if (authority.Trim().Length > 0)
                        ContentResolver.AddProvider(authority.Trim(), this);
            OnCreate();
        }

        public abstract bool OnCreate();

        public abstract ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder);

        public abstract Uri Insert(Uri uri, ContentValues values);

        public abstract int Update(Uri uri, ContentValues values, string selection, string[] selectionArgs);

        public abstract int Delete(Uri uri, string selection, string[] selectionArgs);

        public abstract string GetType(Uri uri);
    }
}
