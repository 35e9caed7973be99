/*
 * Sets up the order view with a new OrderVM as its binding context. Whenever the right-hand
 * SfListView's data source changes, it runs the adapter's queued item operations so the shown rows
 * follow the source.
 */
using GalraVo.Behaviors;
using GalraVo.I18N;
using GalraVo.Models;
using GalraVo.Models.Order;
using GalraVo.Models.Request;
using GalraVo.Services;
using GalraVo.ViewModels;
using GalraVo.ViewModels.Order;
using RestSharp;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.Views.Order
{
    public partial class OrderView : ContentView
    {
        public OrderView()
        {
            InitializeComponent();
            BindingContext = new OrderVM();

            // Subscribed after InitializeComponent, which assigns SfListViewRight.
            SfListViewRight.DataSource.DataSourceChanged += DataSource_DataSourceChanged1;
            SetLBitems();
        }

        private void DataSource_DataSourceChanged1(object sender, DataSourceChangedEventArgs e)
        {
            SfListViewRight.Adapter.ExecuteQueuedItemOperation();
        }
    }
}
