/*
 * Code-behind for a Xamarin.Forms content view whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.AccountManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AccountManagementView : ContentView
    {
        public AccountManagementView()
        {
            // Builds the XAML-defined content; named controls stay null until this runs.
            this.InitializeComponent();
        }
    }
}
