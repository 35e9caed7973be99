/*
 * Code-behind for a close-position confirmation view: it polls until the password entry exists,
 * then asks the view model to focus it, clears list selections, and broadcasts entry focus changes
 * through MessagingCenter, dismissing the keyboard on unfocus.
 */
using GalraVo.Configurations;
using GalraVo.DependencyServices;
using GalraVo.ViewModels.Sliders;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Positions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmClosePositionView : ContentView
    {
        public ConfirmClosePositionView()
        {
            InitializeComponent();
            // Runs every 250 ms; returning true keeps the timer going while entryPassword is null,
            // and returning false stops it after one focus request.
            Device.StartTimer(System.TimeSpan.FromMilliseconds(250), () =>
            {
                if (entryPassword != null)
                {
                    // The view may not have its view model yet (or no longer).
                    (BindingContext as ShortCutViewModel)?.ClosePositionVM?.SetFocusPassWord();
                    return false;
                }
                else
                    return true;
            });
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender is ListView lsOrder)
            {
                // Clearing the selection lets the same row be selected again.
                lsOrder.SelectedItem = null;
            }
        }

        public void SetFocus()
        {
            entryPassword.Focus();
        }

        private void Entry_Focused(object sender, FocusEventArgs e)
        {
            MessagingCenter.Send<App>(Xamarin.Forms.Application.Current as App, AppConstants.StatusEntryFocus.Focus);
        }

        private void Entry_Unfocused(object sender, FocusEventArgs e)
        {
            MessagingCenter.Send<App>(Xamarin.Forms.Application.Current as App, AppConstants.StatusEntryFocus.UnFocus);
            DependencyService.Get<IKeyboardDismissalService>().DismissKeyboard();
        }
    }
}
