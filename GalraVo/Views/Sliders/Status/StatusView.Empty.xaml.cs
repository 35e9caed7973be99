using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalraVo.ViewModels.Status;
using GalraVo.Helpers;
using GalraVo.Services.Popup;
using Rg.Plugins.Popup.Contracts;

namespace GalraVo.Views.Sliders.Status
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StatusView : ContentView 
	{

        
	}
}
