/*
 * Code-behind for a Xamarin.Forms view whose layout is defined and compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PendingOrderView : ContentView
    {
        public PendingOrderView()
        {
            // Builds the XAML-declared content; without this call the view stays empty.
            InitializeComponent();
        }
    }
}
