using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    /// <summary>
    /// The shell after login: the side menu (MenuView, with MainPageViewModel) over the Detail.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MainPage : FlyoutPage
    {
        public MainPage()
        {
            InitializeComponent();
        }
    }
}
