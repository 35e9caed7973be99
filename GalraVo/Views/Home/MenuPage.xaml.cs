/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MenuPage : ContentPage
	{
		public MenuPage ()
		{
			// Builds the XAML-declared controls; they are not usable before this call.
			InitializeComponent ();
		}
	}
}
