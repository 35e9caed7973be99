/*
 * Code-behind that builds the view's components, hides the element named ListStockLayout in a tap
 * handler, and can build a template of money bars bound to MoneyData.
 */
using System;
using GalraVo.Views.Template;
using Xamarin.Forms;

namespace GalraVo.Views.Info 
{
    public partial class StockDetailView : ContentView 
    {
        public StockDetailView() 
        {
            InitializeComponent();
        }

        /// <summary>
        /// A code picked in the stock list closes the list; the row's SelectItemStockCommand shows
        /// the contract.
        /// </summary>
        private void ClickItemListStock_Tapped(object sender, EventArgs e)
        {
            // The type pattern skips hiding when no element has that name or it is not a View.
            if (FindByName("ListStockLayout") is View listStockLayout)
            {
                listStockLayout.IsVisible = false;
            }
        }

        private DataTemplate CreateMoneyBarTemplate() 
        {
            return new DataTemplate(() => 
            {
                var moneyBar = new MoneyBarView { StyleId = "MoneyBar" };
                // Each bar's own bindings then resolve against the item's MoneyData value.
                moneyBar.SetBinding(BindingContextProperty, new Binding("MoneyData"));
                return moneyBar;
            });
        }
    }
}
