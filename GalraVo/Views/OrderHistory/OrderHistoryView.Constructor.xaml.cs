/*
 * Creates the order history content view and loads its compiled XAML layout when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.OrderHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderHistoryView : ContentView
    {
        public OrderHistoryView()
        {
            // Builds the XAML-declared elements, so it must run before code touches any of them.
            InitializeComponent();
        }
    }
}
