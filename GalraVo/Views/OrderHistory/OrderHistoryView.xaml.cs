/*
 * Builds the order history screen from two Syncfusion data grids: one of order rows and one of
 * traded results. After the XAML loads, it rebinds chosen numeric columns through
 * StringToMoneyConvert. When a grid queries a row's style, handlers copy colors from that row's
 * bound item.
 */
using GalraVo.Converters;
using GalraVo.Models.Dto;
using Syncfusion.SfDataGrid.XForms;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.OrderHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderHistoryView : ContentView
    {
        public OrderHistoryView()
        {
            InitializeComponent();
            // Columns are addressed by position, so each binding relies on the column order
            // declared in the XAML, and reordering columns there moves these paths onto other
            // columns. This must follow InitializeComponent, which creates the grids.
            this.DataGridOrderHis.Columns[5].DisplayBinding = new Binding { Path = "Quantity", Converter = new StringToMoneyConvert() };
            // Some columns pass an integer ConverterParameter while others pass none, so the
            // converter receives per-column settings.
            this.DataGridOrderHis.Columns[6].DisplayBinding = new Binding { Path = "Price", Converter = new StringToMoneyConvert(), ConverterParameter = 2 };
            this.DataGridOrderHis.Columns[7].DisplayBinding = new Binding { Path = "TradeQty", Converter = new StringToMoneyConvert() };
            this.DataGridOrderHis.Columns[8].DisplayBinding = new Binding { Path = "AvgPrice", Converter = new StringToMoneyConvert(), ConverterParameter = 3 };
            this.DataGridOrderHis.Columns[10].DisplayBinding = new Binding { Path = "TakeprofitPrice", Converter = new StringToMoneyConvert(), ConverterParameter = 2 };
            this.DataGridOrderHis.Columns[11].DisplayBinding = new Binding { Path = "ConditionPrice", Converter = new StringToMoneyConvert(), ConverterParameter = 2 };
            this.DataGridOrderHis.Columns[12].DisplayBinding = new Binding { Path = "Spread", Converter = new StringToMoneyConvert(), ConverterParameter = 2 };
            this.DataGridOrderHis.Columns[13].DisplayBinding = new Binding { Path = "AdjustedPrice", Converter = new StringToMoneyConvert(), ConverterParameter = 2 };
            this.DataGridTraded.Columns[2].DisplayBinding = new Binding { Path = "Quantity", Converter = new StringToMoneyConvert(), ConverterParameter = 1 };
            this.DataGridTraded.Columns[3].DisplayBinding = new Binding { Path = "Price", Converter = new StringToMoneyConvert(), ConverterParameter = 1 };
            this.DataGridTraded.Columns[4].DisplayBinding = new Binding { Path = "Fee", Converter = new StringToMoneyConvert(), ConverterParameter = 1 };
            this.DataGridTraded.Columns[5].DisplayBinding = new Binding { Path = "Tax", Converter = new StringToMoneyConvert() };
        }
        /// <summary>
        /// Row colors come from each OrderHistoryObj's ItemColor, read when the grid asks for that
        /// row's style.
        /// </summary>
        private void OrderQueryRowStyle(object sender, QueryRowStyleEventArgs e)
        {
            if (e.RowData != null)
            {
                var item = e.RowData as OrderHistoryObj;
                (e.Style as ConditionalStyle).ForegroundColor = item.ItemColor;
            }
            // Handled is set even when RowData is null, so the grid accepts the style for every
            // queried row.
            e.Handled = true;
        }
        /// <summary>
        /// Works like OrderQueryRowStyle for TradedResultHistory rows, but sets the background
        /// color as well.
        /// </summary>
        private void TradedQueryRowStyle(object sender, QueryRowStyleEventArgs e)
        {
            if (e.RowData != null)
            {
                var item = e.RowData as TradedResultHistory;
                (e.Style as ConditionalStyle).ForegroundColor = item.ItemColor;
                (e.Style as ConditionalStyle).BackgroundColor = item.ItemColorBackgroud;
            }
            e.Handled = true;
        }
    }
}
