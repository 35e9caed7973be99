/*
 * Loads the page's XAML layout and, each time the page appears on iOS, pads it by the device's
 * safe-area insets, leaving the bottom unpadded.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.Buttons;

namespace GalraVo.Views.Notificaton
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoneyNotiPage : ContentPage
    {
        public MoneyNotiPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            //check device platform
            base.OnAppearing();
            if (Device.RuntimePlatform == "iOS")
            {
                Thickness pad = Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.SafeAreaInsets(On<Xamarin.Forms.PlatformConfiguration.iOS>());
                // Zeroing only the bottom inset lets content reach the screen's lower edge while
                // the top and sides stay inset.
                pad.Bottom = 0;
                Padding = pad;
            }
        }
    }
}
