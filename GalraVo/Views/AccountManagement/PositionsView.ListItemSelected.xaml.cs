/*
 * Turns a tap on a list row into a stored position selection, then opens the stock detail screen.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalraVo.Controls;
using GalraVo.Views.Template;

namespace GalraVo.Views.AccountManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PositionsView : ContentView
    {
        public PositionsView()
        {
            InitializeComponent();
        }

        private void List_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            try
            {
                // The event also fires with a null item when the selection is cleared, and that
                // case is ignored.
                if (e.SelectedItem != null)
                {
                    var value = e.SelectedItem;
                    // The position is stored before navigating, so it is already set when the
                    // detail screen opens. If the item is not a PositionDetails, the cast throws,
                    // the empty catch swallows it, and no navigation happens.
                    ApplicationContext.AppStoreContext.SelectedPosition = ((PositionDetails)value);
                    ApplicationContext.AppViewContext.NavigateToStockDetail();
                }
            }
            catch { }

        }
    }
}
