using GalraVo.Configurations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.PassWord
{
    /// <summary>
    /// The web page: password change. Its view model sets the address, with the session cookies, once the session
    /// is checked.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChangePassword : ContentPage
    {
        public ChangePassword()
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
