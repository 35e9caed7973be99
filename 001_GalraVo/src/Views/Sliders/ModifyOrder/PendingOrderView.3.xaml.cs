using System.CodeDom.Compiler;

using Xamarin.CommunityToolkit.UI.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.ModifyOrder
{
	[XamlFilePath("Views/Sliders/ModifyOrder/PendingOrderView.xaml")]
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class PendingOrderView : Xamarin.Forms.ContentView
	{
		[GeneratedCode("Xamarin.Forms.Build.Tasks.XamlG", "2.0.0.0")] Xamarin.Forms.ContentView Page;
		void __InitComponentRuntime() {
			Xamarin.Forms.Xaml.Extensions.LoadFromXaml(this, typeof(PendingOrderView));
			Page = this.FindByName<Xamarin.Forms.ContentView>("Page");
		}
	}
}
