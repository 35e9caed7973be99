using GalraVo.Configurations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Login
{
    /// <summary>
    /// The web page: login password change. Its view model sets the address, with the session cookies, once the session
    /// is checked.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassPage : ContentPage
    {
        public ChangePassPage()
        {
            InitializeComponent();
        }

        /// <summary>The page has loaded: the view model hides its loading indicator.</summary>
        private void WebView_OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            MessagingCenter.Send((App)Application.Current, AppConstants.TradingConstants.LoadWebviewComplete);
        }
    }
}
