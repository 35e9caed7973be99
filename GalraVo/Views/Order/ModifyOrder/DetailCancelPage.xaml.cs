/*
 * Shows a popup page built from its compiled XAML, whose list clears each selection as soon as it
 * is made, so tapped rows do not stay highlighted.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailCancelPage : PopupPage
    {
        public DetailCancelPage()
        {
            InitializeComponent();
        }

        void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // The handler clears the selection only when the sender is a ListView and ignores any
            // other sender.
            var listView = sender as ListView;

            if(null != listView)
            {
                listView.SelectedItem = null;
            }
        }
    }
}
