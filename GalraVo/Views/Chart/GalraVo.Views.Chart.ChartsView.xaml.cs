/*
 * A Xamarin.Forms view whose layout comes from XAML compiled at build time.
 */
namespace GalraVo.Views.Chart {
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class ChartsView : global::Xamarin.Forms.ContentView {
		
		public ChartsView() {
			// Builds the content defined in the XAML.
			this.InitializeComponent();
		}
	}
}
