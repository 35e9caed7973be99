/*
 * Constructs the page, loading its layout from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyOrderPage : ContentPage
    {
        public ModifyOrderPage()
        {
            // Named XAML elements stay null until this call runs.
            InitializeComponent();
        }
    }
}
