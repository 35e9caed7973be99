using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.AccountManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePositionPage : Rg.Plugins.Popup.Pages.PopupPage
    {
        
    }
}
