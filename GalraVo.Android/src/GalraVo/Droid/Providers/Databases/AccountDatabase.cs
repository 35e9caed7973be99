using Android.Content;
using Android.Database.Sqlite;

namespace GalraVo.Droid.Providers.Databases
{
    /// <summary>
    /// The database behind the account providers: one table, <c>accounts</c>, of key/value rows
    /// (<c>keyname</c> unique, <c>valuedb</c> the text kept under it).
    /// </summary>
    public class AccountDatabase : SQLiteOpenHelper
    {
        public const string DatabaseFileName = "accounts.db";
        public const int DatabaseVersion = 1;

        public const string TableName = "accounts";
        public const string ColumnKey = "keyname";
        public const string ColumnValue = "valuedb";

        public AccountDatabase(Context context)
            : base(context, DatabaseFileName, null, DatabaseVersion)
        {
        }

        public override void OnCreate(SQLiteDatabase db)
        {
            db.ExecSQL("CREATE TABLE IF NOT EXISTS " + TableName + " (" +
                       ColumnKey + " TEXT PRIMARY KEY NOT NULL, " +
                       ColumnValue + " TEXT)");
        }

        public override void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion)
        {
            // Only version 1 exists; a later one would move the rows over here.
            db.ExecSQL("DROP TABLE IF EXISTS " + TableName);
            OnCreate(db);
        }
    }
}
