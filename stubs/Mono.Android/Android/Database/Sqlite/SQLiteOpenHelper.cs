// Stands in for the Android API (Mono.Android): android.database.sqlite.SQLiteOpenHelper, opening <phone>/databases/<name> and creating or upgrading it by PRAGMA user_version.
using Android.Content;

namespace Android.Database.Sqlite
{
    public abstract class SQLiteOpenHelper
    {
        private readonly object _gate = new object();
        private readonly Context _context;
        private readonly SQLiteDatabase.ICursorFactory _factory;
        private readonly int _newVersion;
        private SQLiteDatabase _database;

        protected SQLiteOpenHelper(Context context, string name, SQLiteDatabase.ICursorFactory factory, int version)
        {
            if (version < 1)
                throw new Java.Lang.IllegalArgumentException("Version must be >= 1, was " + version);
            _context = context;
            DatabaseName = name;
            _factory = factory;
            _newVersion = version;
        }

        /// <summary>The file name under the phone's databases folder; null for an in-memory database.</summary>
        public string DatabaseName { get; }

        /// <summary>The database, opened once and kept (created or upgraded on first use).</summary>
        public SQLiteDatabase WritableDatabase => GetDatabase();

        /// <summary>The same database as WritableDatabase, as on Android when the disk is writable.</summary>
        public SQLiteDatabase ReadableDatabase => GetDatabase();

        public abstract void OnCreate(SQLiteDatabase db);

        public abstract void OnUpgrade(SQLiteDatabase db, int oldVersion, int newVersion);

        public virtual void OnDowngrade(SQLiteDatabase db, int oldVersion, int newVersion) =>
            throw new SQLiteException("Can't downgrade database from version " + oldVersion + " to " + newVersion);

        public virtual void OnConfigure(SQLiteDatabase db)
        {
        }

        public virtual void OnOpen(SQLiteDatabase db)
        {
        }

        public void Close()
        {
            lock (_gate)
            {
                _database?.Close();
                _database = null;
            }
        }

        private SQLiteDatabase GetDatabase()
        {
            lock (_gate)
            {
                if (_database != null && _database.IsOpen)
                    return _database;
                string path = null;
                if (DatabaseName != null)
                    path = System.IO.Path.IsPathRooted(DatabaseName)
                        ? DatabaseName
                        : (_context ?? Android.App.Application.Context).GetDatabasePath(DatabaseName).Path;
                var db = SQLiteDatabase.OpenOrCreateDatabase(path, _factory);
                try
                {
                    OnConfigure(db);
                    int version = db.Version;
                    if (version != _newVersion)
                    {
                        db.BeginTransaction();
                        try
                        {
                            if (version == 0) OnCreate(db);
                            else if (version > _newVersion) OnDowngrade(db, version, _newVersion);
                            else OnUpgrade(db, version, _newVersion);
                            db.Version = _newVersion;
                            db.SetTransactionSuccessful();
                        }
                        finally
                        {
                            db.EndTransaction();
                        }
                    }
                    OnOpen(db);
                }
                catch
                {
                    db.Close();
                    throw;
                }
                return _database = db;
            }
        }
    }
}
