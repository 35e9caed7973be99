/*
 * Code-behind for a page that lists pending orders and holds a popup menu. Each list item gets a
 * buy or sell row template. The menu starts hidden, the report tap toggles it, and a money bar
 * visibility change or a tap on the hidden view closes it. List selection is cleared as soon as it
 * is made.
 */
using System;

using GalraVo.Models.Dto.Sliders.Pending;
using GalraVo.ViewModels.Order.ModifyOrder;

using IntelliAbb.Xamarin.Controls;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ModifyOrderPage : ContentPage
    {
        public ModifyOrderPage()
        {
            InitializeComponent();
            // MenuLayout exists only after InitializeComponent has built the XAML, so it is hidden
            // here.
            MenuLayout.IsVisible = false;
            // Sell orders get the row SellOrderRowTemplate builds, buy orders the one
            // BuyOrderRowTemplate builds; both reach the view model through the page, which is
            // named "Page".
            PendingOrderListView.ItemTemplate = new PendingOrderTemplateSelector
            {
                SellTemplate = new DataTemplate(new SellOrderRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate),
                BuyTemplate = new DataTemplate(new BuyOrderRowTemplate { parentValues = new object[] { this } }.LoadDataTemplate)
            };
        }

        private sealed class PendingOrderTemplateSelector : DataTemplateSelector
        {
            public DataTemplate BuyTemplate { get; set; }
            public DataTemplate SellTemplate { get; set; }

            /// <summary>
            /// Any item that is not a PendingOrderExtend with IsBuy true, including a null item,
            /// gets the sell row.
            /// </summary>
            protected override DataTemplate OnSelectTemplate(object item, BindableObject container) =>
                (item as PendingOrderExtend)?.IsBuy == true ? BuyTemplate : SellTemplate;
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection keeps rows from staying highlighted, and lets the same row
            // raise ItemSelected again.
            if (sender is ListView lv) lv.SelectedItem = null; // de-select                   
        }

        private void MoneyBarVisibilityChanged(object sender, EventArgs e)
        {
            if (MenuLayout.IsVisible)
            {
                MenuLayout.IsVisible = false;
            }
        }

        private void ClickMenuReport_Tapped(object sender, EventArgs e)
        {
            if (MenuLayout != null)
            {
                // Each tap flips visibility, so a second tap closes an open menu.
                MenuLayout.IsVisible = !MenuLayout.IsVisible;
            }
        }

        private void HiddenViewPopupTapped(object sender, EventArgs e)
        {
            if (MenuLayout.IsVisible)
            {
                MenuLayout.IsVisible = false;
            }
        }
    }
}
