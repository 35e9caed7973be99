using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.TodayOrders
{
    /// <summary>
    /// Today's orders and today's matched orders, reached from the menu, the stock detail, the
    /// order book and a notification.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TodayOrdersPage : ContentPage
    {
        public TodayOrdersPage()
        {
            InitializeComponent();
        }
    }
}
