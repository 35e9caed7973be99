/*
 * Constructs the cancel-order content view from its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CancelOrderView : ContentView
    {
        public CancelOrderView()
        {
            // Creates the elements declared in the XAML; named element fields stay null until this
            // runs.
            InitializeComponent();
        }
    }
}
