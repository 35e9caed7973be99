using Android.App;
using Android.Content;
using Android.Database;
using Android.Net;
using GalraVo.Droid.Providers.Databases;
using Java.Lang;

namespace com.fennevo.welvivel
{
    [ContentProvider(new[] { AUTHORITY }, Exported=true, MultiProcess=true, Name="com.fennevo.welvivel." + nameof(AccountProvider))]
    public class AccountProvider : ContentProvider
    {
        public const string AUTHORITY = "com.fennevo.welvivel.AccountProvider";
        private static string BASE_PATH = "accounts";
        public static readonly Uri CONTENT_URI = Uri.Parse("content://" + AUTHORITY + "/" + BASE_PATH);

        public const string ACCOUNTS_MIME_TYPE = "vnd.android.cursor.dir/vnd.com.fennevo.welvivel.Accounts";
        public const string ACCOUNT_MIME_TYPE = "vnd.android.cursor.item/vnd.com.fennevo.welvivel.Accounts";

        private AccountDatabase acDB;

        private static UriMatcher uriMatcher = BuildUriMatcher();

        private const int GET_ALL = 0;
        private const int GET_ONE = 1;

        public override bool OnCreate()
        {
            acDB = new AccountDatabase(Context);
            return true;
        }

        private static UriMatcher BuildUriMatcher()
        {
            var matcher = new UriMatcher(UriMatcher.NoMatch);
            matcher.AddURI(AUTHORITY, BASE_PATH, GET_ALL);
            matcher.AddURI(AUTHORITY, BASE_PATH + "/*", GET_ONE);
            return matcher;
        }

        public override int Delete(Uri uri, string selection, string[] selectionArgs)
        {
            return acDB.WritableDatabase.Delete(table: BASE_PATH, whereClause: selection, whereArgs: selectionArgs);
        }

        public override string GetType(Uri uri)
        {
            switch (uriMatcher.Match(uri))
            {
                case GET_ALL:
                    return ACCOUNTS_MIME_TYPE;
                case GET_ONE:
                    return ACCOUNT_MIME_TYPE;
                default:
                    throw new Java.Lang.IllegalArgumentException("Unknown Uri: " + uri);
            }
        }

        public override Uri Insert(Uri uri, ContentValues values)
        {
            string table = BASE_PATH;
            string nullColumnHack = "";
            Android.Database.Sqlite.SQLiteDatabase db = acDB.WritableDatabase;
            long id = db.Insert(table, nullColumnHack, values);
            if (id > 0)
            {
                Uri customersUri = ContentUris.WithAppendedId(CONTENT_URI, id);
                // Notify all the observers
                global::Android.App.Application.Context.ContentResolver.NotifyChange(customersUri, null);
                return customersUri;
            }
            return null;
        }

        public override ICursor Query(Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            switch (uriMatcher.Match(uri))
            {
                case GET_ALL:
                    return GetFromDatabase();
                case GET_ONE:
                    string key = uri.LastPathSegment;
                    return GetFromDatabase(key);
                default:
                    throw new Java.Lang.IllegalArgumentException("Unknown Uri: " + uri);
            }
        }

        private ICursor GetFromDatabase()
        {
            return acDB.ReadableDatabase.RawQuery("SELECT * FROM accounts", null);
        }

        private ICursor GetFromDatabase(string key)
        {
			try
			{
                return acDB.ReadableDatabase.RawQuery(@"SELECT accounts.valuedb FROM accounts WHERE accounts.keyname = ?", new[] { key ?? "" });
            }
            catch(System.Exception ex)
			{
                return null;
			}
        }

        public override int Update(Uri uri, ContentValues values, string selection, string[] selectionArgs)
        {
            int count = acDB.WritableDatabase.Update(BASE_PATH, values, selection, selectionArgs);
            Android.App.Application.Context.ContentResolver.NotifyChange(uri, null);
            return count;
        }
    }
}
