/*
 * Constructs a Xamarin.Forms content page whose layout comes from XAML compiled with the app.
 */
using GalraVo.Models.Info;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WatchlistPage : ContentPage
    {
        public WatchlistPage()
        {
            // Builds the XAML-declared controls, which stay null until this runs.
            InitializeComponent(); 
        }


    }
}
