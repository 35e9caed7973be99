/*
 * Popup page built from compiled XAML that the back button cannot dismiss.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Rg.Plugins.Popup.Services;

using Lottie.Forms;

namespace GalraVo.Views.Global
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NetworkErrorPopupPage : PopupPage
    {
        public NetworkErrorPopupPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press handled, so the popup stays open.
            return true;
        }
    }
}
