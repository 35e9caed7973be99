/*
 * Code-behind for a Xamarin.Forms page that builds its XAML content and, each time it appears on
 * iOS, pads itself by the safe-area insets except at the bottom.
 */
using System.CodeDom.Compiler;
using System.Reactive;
using System.Runtime.CompilerServices;
using RestSharp;
using Syncfusion.SfCalendar.XForms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;
using Prism.Commands;
namespace GalraVo.Views.Notificaton
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderNotiPage : ContentPage
    {
        public OrderNotiPage()
        {
            InitializeComponent();

        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (Device.RuntimePlatform == "iOS")
            {
                var thick = this.On<iOS>().SafeAreaInsets();
                // Thickness is a struct, so zeroing Bottom changes only this local value; the page
                // content then reaches the bottom edge while the other sides keep their inset.
                thick.Bottom = 0.00;
                this.Padding = thick;
            }
        }
    }
}
