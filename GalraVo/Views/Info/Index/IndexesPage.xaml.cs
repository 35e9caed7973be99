/*
 * XAML-compiled page whose only logic forwards list property-change events, sender and arguments
 * unchanged, to a shared background-color helper.
 */
using System.ComponentModel;
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info.Index
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IndexesPage : ContentPage
    {
        public IndexesPage()
        {
            // Builds the XAML-declared content, so the page's controls exist only after this call.
            InitializeComponent();

        }
        private void ListView_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            BackgroundColorChangerHelper.SetBackgroundColorChange(sender, e, null, false);
        }
    }
}
