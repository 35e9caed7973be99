using Xamarin.Forms;

namespace GalraVo.Views.Sliders.ModifyOrder
{
	public partial class PendingOrderView : Xamarin.Forms.ContentView
	{
		// The view itself under its name "Page", which the row buttons look up for their commands
		// (set by InitializeComponent; no .xaml exists).
		Xamarin.Forms.ContentView Page;
	}
}
