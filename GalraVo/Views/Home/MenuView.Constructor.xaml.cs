/*
 * Constructs the menu view, whose layout comes from XAML compiled at build time.
 */
using System.Reactive.Linq;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class MenuView : ContentView
	{
		public MenuView ()
		{
			// Creates the child elements declared in XAML; without this call the view stays empty.
			InitializeComponent ();
		}
	}
}
