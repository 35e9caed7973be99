/*
 * Supplies the watchlist page's constructor, which builds its XAML-defined layout, compiled at
 * build time.
 */
using GalraVo.PageModels.Info;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WatchlistPage : ContentPage
    {
        public WatchlistPage()
        {
            // Controls named in the XAML stay null until this call creates them, so it runs first.
            InitializeComponent();
        }
    }
}
