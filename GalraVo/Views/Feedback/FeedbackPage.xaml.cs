using GalraVo.Configurations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Feedback
{
    /// <summary>
    /// The web page: feedback. Its view model sets the address, with the session cookies, once the session
    /// is checked.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FeedbackPage : ContentPage
    {
        public FeedbackPage()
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
