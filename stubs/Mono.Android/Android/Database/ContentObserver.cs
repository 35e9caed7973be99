// Stands in for the Android API (Mono.Android): android.database.ContentObserver, told of changes through ContentResolver.NotifyChange.
using Android.Net;

namespace Android.Database
{
    public abstract class ContentObserver
    {
        public virtual bool DeliverSelfNotifications() => false;

        public virtual void OnChange(bool selfChange)
        {
        }

        public virtual void OnChange(bool selfChange, Uri uri) => OnChange(selfChange);

        public void DispatchChange(bool selfChange, Uri uri) => OnChange(selfChange, uri);
    }
}
