/*
 * Manages the password box and dismissal of a popup page for closing a position. While the page is
 * shown, it listens for a password-focus message from ClosePositionViewModel. One second after
 * appearing, it focuses or unfocuses the box depending on the view model's one-time password flag.
 * On disappearing, it unfocuses the box and stops listening.
 */
using GalraVo.Configurations;
using GalraVo.ViewModels.AccountManagement;
using GalraVo.ViewModels.Sliders;
using Rg.Plugins.Popup.Pages;
using System;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.AccountManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]

    public partial class ClosePositionPage : PopupPage
    {
        #region CONSTRUCTOR
        public ClosePositionPage()
        {
            InitializeComponent();
        }
        #endregion

        #region PAGE EVENT
        protected override void OnAppearing()
        {
            base.OnAppearing();

            // Paired with the Unsubscribe in OnDisappearing. Focus is marshalled to the main
            // thread so the message can arrive from any thread.
            MessagingCenter.Subscribe<ClosePositionViewModel>(this, AppConstants.StatusEntryFocus.FocusPassword, new Action<ClosePositionViewModel>((sender) =>
            {     
                Device.BeginInvokeOnMainThread(() => entryPassword.Focus());
            }), null);

            // The cast throws if BindingContext is not a ClosePositionPageViewModel; the result is
            // captured for the timer below.
            ClosePositionPageViewModel vm = (ClosePositionPageViewModel)BindingContext;

            // Returning false makes the timer fire only once, one second after appearing.
            Device.StartTimer(TimeSpan.FromSeconds(1), () =>
            {
                if (vm.ClosePositionVM.IsTypePasswordOneTime == true)
                {
                    entryPassword.Unfocus();
                }
                else
                {
                    entryPassword.Focus();
                }

                return false;
            });
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            entryPassword.Unfocus();
            MessagingCenter.Unsubscribe<ClosePositionViewModel>(this, AppConstants.StatusEntryFocus.FocusPassword);
        }

        private void ListView_ItemSelected(object sender, ItemSelectionChangedEventArgs e)
        {
            var listView = sender as SfListView;
            if (listView != null)
            {
                // Clearing the selection lets the same row be tapped again and raise this event
                // anew.
                listView.SelectedItem = null;
            }

        }

        /// <summary>
        /// A tap outside the popup goes back once, through BackgroundClicked
        /// (PopupPage_BackgroundClicked); going back closes the popup, so it is not closed again
        /// here (a second GoBackOrder would leave the page under it too).
        /// </summary>
        protected override bool OnBackgroundClicked()
        {
            return false;
        }

        /// <summary>
        /// The null-conditional call skips going back when no binding context is set.
        /// </summary>
        private void PopupPage_BackgroundClicked(object sender, EventArgs e)
        {
            ((ClosePositionPageViewModel)BindingContext)?.GoBackOrder();
        }
        #endregion
    }
}
