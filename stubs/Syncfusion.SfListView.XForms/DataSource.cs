// Stands in for Syncfusion.DataSource.DataSource, which SfListView.DataSource gives: it tells when the list's items change.
using System;

namespace Syncfusion.DataSource
{
    public class DataSource
    {
        internal DataSource()
        {
        }

        public event EventHandler<DataSourceChangedEventArgs> DataSourceChanged;

        internal void OnSourceChanged() => DataSourceChanged?.Invoke(this, new DataSourceChangedEventArgs());
    }

    public class DataSourceChangedEventArgs : EventArgs
    {
        internal DataSourceChangedEventArgs()
        {
        }
    }
}
