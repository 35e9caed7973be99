/*
 * Code-behind for a transfer detail page that reacts to focus changes and a confirm tap by calling
 * into the TransferDetailPageViewModel held in BindingContext. Focus handlers show Boxview while
 * the password entry is focused and tidy the quantity value. Losing focus triggers a fee
 * recalculation. A failed confirmation clears the password and focuses it again.
 */
using System;
using GalraVo.ViewModels.MoneyTransfer;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransferDetailPage : ContentPage
    {
        public TransferDetailPage()
        {
            InitializeComponent();

            // Boxview starts hidden and is shown only while the password entry has focus.
            Boxview.IsVisible = false;
        }

        private void VisualElement_OnUnfocused(object sender, FocusEventArgs e)
        {
            if (BindingContext is TransferDetailPageViewModel vm)
            {
                // When BindingContext is not a TransferDetailPageViewModel, nothing is
                // recalculated.
                vm.CalculateFeeCommand.Execute();
            }
        }

        async void ConfirmOrderTapped(object sender, EventArgs e)
        {
            // The direct cast throws if BindingContext is not a TransferDetailPageViewModel; a
            // false result means the order was not confirmed.
            bool result = await ((TransferDetailPageViewModel) this.BindingContext).ConfirmOrder();

            if (!result)
            {
                // Clear Password
                entryPassword.Text = "";
               
                if (!entryPassword.IsFocused)
                {
                    entryPassword.Focus();
                }
            }
        }

        private void EntryPassword_Focused(object sender, FocusEventArgs e)
        {
            Boxview.IsVisible = true;
        }
      
        private void EntryPassword_Unfocused(object sender, FocusEventArgs e)
        {
            Boxview.IsVisible = false;
        }

        private void VisualElement_OnFocused(object sender, FocusEventArgs e)
        {
            if (BindingContext is TransferDetailPageViewModel vm)
            {
                // Only the exact value "0" is emptied, so typing replaces it rather than appending
                // to it; any other value is kept.
                if (vm.Quantity == "0")
                {
                    vm.Quantity = "";
                }
            }
        }
     }
}
