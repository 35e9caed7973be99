// Stands in for the Android API (Mono.Android): android.database.Cursor, rows of a query read one position at a time.
using System;

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        int Count { get; }
        int Position { get; }
        int ColumnCount { get; }
        string[] ColumnNames { get; }
        bool IsClosed { get; }
        bool IsAfterLast { get; }

        bool MoveToFirst();
        bool MoveToLast();
        bool MoveToNext();
        bool MoveToPosition(int position);

        int GetColumnIndex(string columnName);
        int GetColumnIndexOrThrow(string columnName);
        string GetColumnName(int columnIndex);

        string GetString(int columnIndex);
        int GetInt(int columnIndex);
        long GetLong(int columnIndex);
        double GetDouble(int columnIndex);
        bool IsNull(int columnIndex);

        void Close();
    }
}
