// Stands in for the Android API (Mono.Android): android.database.MatrixCursor, a cursor over rows held in memory (what queries return here).
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Android.Database
{
    public class MatrixCursor : ICursor
    {
        private readonly List<object[]> _rows = new List<object[]>();

        public MatrixCursor(string[] columnNames) => ColumnNames = columnNames;

        public void AddRow(object[] columnValues)
        {
            if (columnValues.Length != ColumnNames.Length)
                throw new Java.Lang.IllegalArgumentException("columnNames.length = " + ColumnNames.Length + ", columnValues.length = " + columnValues.Length);
            _rows.Add((object[])columnValues.Clone());
        }

        public int Count => _rows.Count;
        public int Position { get; private set; } = -1;
        public int ColumnCount => ColumnNames.Length;
        public string[] ColumnNames { get; }
        public bool IsClosed { get; private set; }
        public bool IsAfterLast => Count == 0 || Position == Count;

        public bool MoveToFirst() => MoveToPosition(0);
        public bool MoveToLast() => MoveToPosition(Count - 1);
        public bool MoveToNext() => MoveToPosition(Position + 1);

        public bool MoveToPosition(int position)
        {
            if (position >= Count) { Position = Count; return false; }
            if (position < 0) { Position = -1; return false; }
            Position = position;
            return true;
        }

        /// <summary>Ignores case and a "table." prefix, as Android does; -1 when absent.</summary>
        public int GetColumnIndex(string columnName)
        {
            int dot = columnName.LastIndexOf('.');
            if (dot >= 0) columnName = columnName.Substring(dot + 1);
            for (int i = 0; i < ColumnNames.Length; i++)
                if (string.Equals(ColumnNames[i], columnName, StringComparison.OrdinalIgnoreCase))
                    return i;
            return -1;
        }

        public int GetColumnIndexOrThrow(string columnName)
        {
            int index = GetColumnIndex(columnName);
            return index >= 0 ? index : throw new Java.Lang.IllegalArgumentException("column '" + columnName + "' does not exist");
        }

        public string GetColumnName(int columnIndex) => ColumnNames[columnIndex];

        private object Value(int column)
        {
            if (IsClosed)
                throw new Java.Lang.IllegalStateException("attempt to re-open an already-closed object");
            if (Position < 0 || Position >= Count)
                throw new CursorIndexOutOfBoundsException("Index " + Position + " requested, with a size of " + Count);
            var v = _rows[Position][column];
            return v is DBNull ? null : v;
        }

        public string GetString(int columnIndex) => Value(columnIndex) switch
        {
            null => null,
            byte[] b => System.Text.Encoding.UTF8.GetString(b),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            var v => v.ToString(),
        };

        public long GetLong(int columnIndex) => Value(columnIndex) switch
        {
            null => 0,
            long l => l,
            int i => i,
            double d => (long)d,
            bool b => b ? 1 : 0,
            string s => long.TryParse(s.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var l) ? l
                : double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? (long)d : 0,
            _ => 0,
        };

        public int GetInt(int columnIndex) => unchecked((int)GetLong(columnIndex));

        public double GetDouble(int columnIndex) => Value(columnIndex) switch
        {
            null => 0,
            string s => double.TryParse(s.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out var d) ? d : 0,
            IConvertible c => c.ToDouble(CultureInfo.InvariantCulture),
            _ => 0,
        };

        public bool IsNull(int columnIndex) => Value(columnIndex) == null;

        public void Close() => IsClosed = true;

        public void Dispose() => Close();
    }

    public class CursorIndexOutOfBoundsException : Java.Lang.RuntimeException
    {
        public CursorIndexOutOfBoundsException(string message) : base(message) { }
    }
}
