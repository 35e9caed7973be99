using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.PassWord
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SettingPassWordPage : ContentPage
    {
        public SettingPassWordPage()
        {
            InitializeComponent();
        }
    }
}
