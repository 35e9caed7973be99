/*
 * Shows a popup that sets CheckVersionHelper.IsShowUpdatePopup while visible, ignores the back
 * button, and centres its content in a fixed 270 by 355 box.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UpdateAppPage : PopupPage
    {
        public UpdateAppPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            Helpers.CheckVersionHelper.IsShowUpdatePopup = true;
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            Helpers.CheckVersionHelper.IsShowUpdatePopup = false;
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true consumes the back press, so the popup stays open.
            return true;
        }

        protected override void LayoutChildren(double x, double y, double width, double height)
        {
            // With a 370-wide area, the content starts 50 in from x. An area narrower than 270
            // gives a negative offset.
            base.LayoutChildren(x + (width - 270) / 2, y + (height - 355) / 2, 270, 355);
        }
    }
}
