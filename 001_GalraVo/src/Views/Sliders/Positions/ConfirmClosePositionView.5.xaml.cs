using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Positions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ConfirmClosePositionView : ContentView
    {
    }
}
