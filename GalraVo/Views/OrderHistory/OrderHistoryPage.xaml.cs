using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.OrderHistory
{
    /// <summary>
    /// The order history and trade history of the last 90 days (OrderHistoryView), reached from the
    /// menu, the stock detail, the order book and a notification.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderHistoryPage : ContentPage
    {
        public OrderHistoryPage()
        {
            InitializeComponent();
        }
    }
}
