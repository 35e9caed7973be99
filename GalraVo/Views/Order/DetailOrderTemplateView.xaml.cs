/*
 * Moves keyboard focus to this popup's quantity or price entries when the App broadcasts a
 * matching message, subscribing on appearance and unsubscribing on disappearance. It also flashes
 * tap colours on buttons, and decides whether the view model shows its combobox when the price
 * entry gains focus.
 */
using GalraVo.ViewModels.Order;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;

namespace GalraVo.Views.Order
{
	public partial class DetailOrderTemplateView : PopupPage
    {
        protected override void OnAppearing()
        {
            base.OnAppearing();
            
            // Each handler is registered with Application.Current as subscriber and App as sender
            // type, so only messages sent by the App with these exact names move focus.
            MessagingCenter.Subscribe<App>(Application.Current, ParameterConstant.OrderpageRequestFocusQuantity,
                (sender) => { QuantityEntry.Focus(); });
            MessagingCenter.Subscribe<App>(Application.Current, "OrderTemplateRequestFocusPrice",
                (sender) => { PriceEntry.Focus(); });
            
            MessagingCenter.Subscribe<App>(Application.Current, "OrderTemplateRequestFocusBuyPrice",
                (sender) => { BuyPriceEntry.Focus(); });
            MessagingCenter.Subscribe<App>(Application.Current, "OrderTemplateRequestFocusSellPrice",
                (sender) => { SellPriceEntry.Focus(); });
            
            MessagingCenter.Subscribe<App>(Application.Current, "OrderTemplateRequestFocusTriggerPrice",
                (sender) => { TriggerPriceEntry.Focus(); });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            // Uses the same subscriber and names as OnAppearing; without this, handlers would keep
            // focusing this page's entries after it closes.
            MessagingCenter.Unsubscribe<App>(Application.Current, ParameterConstant.OrderpageRequestFocusQuantity);
            MessagingCenter.Unsubscribe<App>(Application.Current, "OrderTemplateRequestFocusPrice");
            MessagingCenter.Unsubscribe<App>(Application.Current, "OrderTemplateRequestFocusBuyPrice");
            MessagingCenter.Unsubscribe<App>(Application.Current, "OrderTemplateRequestFocusSellPrice");
            MessagingCenter.Unsubscribe<App>(Application.Current, "OrderTemplateRequestFocusTriggerPrice");
        }

        void Button_OnTapped(object sender, System.EventArgs e)
        {
            BackgroundColorChangerHelper.SetBackgroundColorClicked((View) sender, Color.Transparent, Color.FromHex("#C9C9C9"));
        }

        void PriceEntry_Focused(object sender, FocusEventArgs e)
        {
            DetailOrderTemplateViewViewModel viewModel = (DetailOrderTemplateViewViewModel) BindingContext;
            string orderType = viewModel.OrderTemplateModel.OrderType;
            // A price that parses as a number hides the combobox and stops. Otherwise it is shown
            // only for order type "1" and left unchanged for other types. For example, NewPrice
            // "12.5" hides it, while an empty NewPrice with type "1" shows it.
            if (double.TryParse(viewModel.NewPrice, out double value))
            {
                viewModel.IsShowCombobox = false;
                return;
            } 
                if (orderType == "1")
            {
                viewModel.IsShowCombobox = true;
            }
        }

        void Button1_OnTapped(object sender, System.EventArgs e)
        {
            BackgroundColorChangerHelper.SetBackgroundColorClicked((View) sender, Color.Transparent, Color.FromHex("#C9C9C9"));
            // Also flashes FramePrice, so tapping this button gives feedback on the price frame
            // too.
            BackgroundColorChangerHelper.SetBackgroundColorClicked(FramePrice, Color.Transparent, Color.FromHex("#C9C9C9"));
        }
    }
}
