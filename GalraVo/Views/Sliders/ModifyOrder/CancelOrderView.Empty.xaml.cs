using GalraVo.ViewModels.Sliders.ModifyOrder;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelOrderView : ContentView
    {
    }
}
