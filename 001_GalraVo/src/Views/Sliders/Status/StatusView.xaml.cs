using System.Reactive.Linq;
using GalraVo.Models.QueryFieldValues;
using GalraVo.ViewModels;
using GalraVo.Views.Controls;
using Prism.Plugin.Popups;
using Xamarin.Forms;
using Xamarin.Forms.StyleSheets;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Status
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StatusView : ContentView
    {
        public StatusView()
        {
            InitializeComponent();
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
