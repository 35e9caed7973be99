/*
 * Code-behind for a reusable Xamarin.Forms view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Template
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class MoneyBarView : ContentView
    {
        public MoneyBarView()
        {
            // Loads the children defined in XAML; without this call the view has no content.
            InitializeComponent();
        }
    }
}
