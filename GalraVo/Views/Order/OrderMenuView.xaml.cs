/*
 * Sets up the order menu view with a new OrderMenuVM as its binding context. It keeps the
 * Syncfusion list's rows in step with its data source by running the adapter's queued item
 * operations each time that source reports a change.
 */
using GalraVo.Behaviors;
using GalraVo.Helpers;
using GalraVo.I18N;
using GalraVo.Models;
using GalraVo.Models.Common;
using GalraVo.Models.Order;
using GalraVo.Models.Order.DTO;
using GalraVo.Models.Request;
using GalraVo.Repositories;
using GalraVo.Services;
using GalraVo.ViewModels.Order;
using RestSharp;
using Rg.Plugins.Popup.Extensions;
using Syncfusion.DataSource;
using Syncfusion.ListView.XForms;
using Syncfusion.SfDataGrid.XForms;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace GalraVo.Views.Order
{
    public partial class OrderMenuView : ContentView
    {

        public OrderMenuView()
        {
            InitializeComponent();
            BindingContext = new OrderMenuVM();
            // This must follow InitializeComponent, because the named list field is only assigned
            // there.
            OrderMenuListView.DataSource.DataSourceChanged += DataSource_DataSourceChanged;
            SetLBitems();
        }


        private void DataSource_DataSourceChanged(object sender, DataSourceChangedEventArgs e)
        {
            OrderMenuListView.Adapter.ExecuteQueuedItemOperation();
        }
    }
}
