using Rg.Plugins.Popup.Pages;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order
{
    /// <summary>
    /// The details of one pending order, opened from its row (PendingOrderViewModel.SelectedItem).
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailOrderPage : PopupPage
    {
        public DetailOrderPage()
        {
            InitializeComponent();
        }
    }
}
