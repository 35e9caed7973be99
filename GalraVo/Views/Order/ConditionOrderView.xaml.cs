/*
 * Code-behind for the condition-order form, whose binding context is expected to be a
 * PlaceOrderPageViewModel. Tap handlers briefly flash the tapped control's background, and several
 * first read the view model's condition type to decide whether to flash. Changing the condition
 * type resets the condition-order page, and focusing the password entry reveals an overlay box on
 * Android.
 */
using System;
using GalraVo.Configurations;
using static GalraVo.Configurations.AppConstants;
using GalraVo.Helpers;
using GalraVo.ViewModels.Condition;
using GalraVo.ViewModels.Order;
using Syncfusion.XForms.ComboBox;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConditionOrderView : ContentView
    {
        public ConditionOrderView()
        {
            InitializeComponent();
        }

        private void Button_OnTapped(object sender, EventArgs e)
        {
            BackgroundColorChangerHelper.SetBackgroundColorClicked(sender as View, Color.Transparent, AppConstants.ColorConstants.ColorFlickering);
        }
        
        private void ButtonStoplossTriggerPrice_OnTapped(object sender, EventArgs e)
        {
            if(!(this.BindingContext is PlaceOrderPageViewModel VM)) return;
            
            // A null ConditionOrderVM yields null, which is not StopLoss, so nothing flashes.
            if (VM.ConditionOrderVM?.CurrentConditionTypeIndex != TypeConditionOrder.StopLoss) return;
            
            BackgroundColorChangerHelper.SetBackgroundColorClicked(sender as View, Color.FromHex("#FFFFFF"),
                AppConstants.ColorConstants.ColorFlickering);
        }

        private void ButtonPrice_OnTapped(object sender, EventArgs e)
        {
            if(!(this.BindingContext is PlaceOrderPageViewModel VM)) return;

            // The price button does not flash for the two if-touched types; with a null
            // ConditionOrderVM both tests fail and it flashes.
            if (VM.ConditionOrderVM?.CurrentConditionTypeIndex == TypeConditionOrder.MarketIfTouched ||
                VM.ConditionOrderVM?.CurrentConditionTypeIndex == TypeConditionOrder.LimitIfTouched) return;
            
            BackgroundColorChangerHelper.SetBackgroundColorClicked(sender as View, Color.Transparent,
                AppConstants.ColorConstants.ColorFlickering);
        }

        /// <summary>
        /// Any selection change, including reselection by the control, clears the page through
        /// ResetPage.
        /// </summary>
        private void ConditionTypeCombobox_OnSelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            (BindingContext as PlaceOrderPageViewModel)?.ConditionOrderVM?.ResetPage();
        }

        private void PasswordEntry_Focused(object sender, FocusEventArgs e)
        {
            // Visibility is set on the main thread; other platforms never show the box.
            Device.BeginInvokeOnMainThread(() =>
            {
                if (Device.RuntimePlatform == "Android")
                {
                    boxviewacept.IsVisible = true;
                }
            });
        }

        private void PasswordEntry_Unfocused(object sender, FocusEventArgs e)
        {
            // Hiding runs on every platform, so the box ends hidden whether or not it was shown.
            boxviewacept.IsVisible = false;
        }

        private void MaxQtt_Tapped(object sender, EventArgs e)
        {
            // Flashes the tapped label and the quantity frame together for 0.1 seconds each.
            ChangeBackGroundTimer(0.1, (Label)sender,Color.FromHex("#808080") , Color.FromHex("#FFFFFF"));
            ChangeBackGroundTimer(0.1, FrameQuantity, Color.Transparent, AppConstants.ColorConstants.ColorFlickering);
        }
        
        /// <summary>
        /// Sets colorLast at once and restores colorFirst after time seconds; returning false makes
        /// the timer fire once, so 0.1 gives one 100 ms flash.
        /// </summary>
        private void ChangeBackGroundTimer(double time, View view, Color colorFirst, Color colorLast)
        {
            view.BackgroundColor = colorLast;

            Device.StartTimer(TimeSpan.FromSeconds(time), () =>
            {
                view.BackgroundColor = colorFirst;
                return false;
            });
        }

        private void LabelPrice_OnTapped(object sender, EventArgs e)
        {
            BackgroundColorChangerHelper.SetBackgroundColorClicked(sender as View, Color.Transparent, AppConstants.ColorConstants.ColorFlickering);

            if (!(this.BindingContext is PlaceOrderPageViewModel VM))
                return;
                
            // The label itself always flashes; for the two if-touched types, the price frame also
            // flashes.
            if (VM.ConditionOrderVM?.CurrentConditionTypeIndex == TypeConditionOrder.MarketIfTouched ||
                VM.ConditionOrderVM?.CurrentConditionTypeIndex == TypeConditionOrder.LimitIfTouched)
            {
                ChangeBackGroundTimer(0.1, FramePrice, Color.Transparent, AppConstants.ColorConstants.ColorFlickering);
            }
        }
    }
}
