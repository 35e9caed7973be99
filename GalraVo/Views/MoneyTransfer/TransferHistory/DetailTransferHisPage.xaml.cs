/*
 * Shows a popup page whose content is defined in XAML compiled at build time.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.MoneyTransfer.TransferHistory
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailTransferHisPage : PopupPage
    {
        public DetailTransferHisPage()
        {
            // Builds the XAML-declared controls; without this call the popup shows nothing.
            InitializeComponent();
        }
    }
}
