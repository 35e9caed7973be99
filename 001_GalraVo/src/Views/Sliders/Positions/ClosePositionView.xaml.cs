using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Positions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePositionView : ContentView
    {
        public ClosePositionView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Clearing the selection raises this event again with a null item; setting null again
        /// changes nothing.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // don't allow select highlight
            if (sender is ListView l)
                l.SelectedItem = null;
        }
    }
}
