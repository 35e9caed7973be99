/*
 * Marks this page in the app as the current notification-settings page on construction, and on iOS
 * pads it by the safe-area insets, minus the bottom, whenever it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

using GalraVo.Models.Enums;

namespace GalraVo.Views.Notificaton
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingNotiPage : ContentPage
    {
        private App myApp;

        public SettingNotiPage()
        {
            InitializeComponent();

            // Null when the running application isn't App; registration is then skipped.
            this.myApp = App.Current as App;
            if (this.myApp != null)
            {
                this.myApp.Page = CurrentPage.SettingNoti;
                this.myApp.CurrentShowPage = this;
            }
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == Device.iOS)
            {
                var safe = On<iOS>().SafeAreaInsets();
                // Zero bottom inset lets content reach the screen's bottom edge.
                safe.Bottom = 0;
                Padding = safe;
            }
        }
    }
}
