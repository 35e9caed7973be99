using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Status
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StatusView : ContentView
    {
        public StatusView()
        {
            InitializeComponent();

            // The account figures and the legend head the list; each row is a contract with the
            // quantities that can still be bought and sold, a tap on either placing an order.
            PositionAvailList.HeaderTemplate = new DataTemplate(new ClosePositionTemplate().LoadDataTemplate);
            PositionAvailList.ItemTemplate = new DataTemplate(new OrderRowTemplate(this).LoadDataTemplate);
        }

        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            if (sender is ListView l)
            {
                // Clearing the selection raises this event again with no item; setting null again
                // changes nothing, so the handler stops there.
                l.SelectedItem = null;
            }
        }
    }
}
