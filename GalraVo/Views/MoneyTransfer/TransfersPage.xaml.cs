/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.MoneyTransfer
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TransfersPage : ContentPage
    {
        public TransfersPage()
        {
            InitializeComponent();
        }
    }
}
