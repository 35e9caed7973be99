using GalraVo.Helpers;
using GalraVo.ViewModels;
using FFImageLoading.Svg.Forms;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuView : ContentView
    {

    }
}
