using System.CodeDom.Compiler;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Positions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePositionView : ContentView
    {
        [GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")]
        private ContentView Page;

        private void __InitComponentRuntime()
        {
            this.LoadFromXaml(typeof(ClosePositionView));
            Page = this.FindByName<ContentView>("Page");
        }
    }
}
