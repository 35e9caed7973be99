/*
 * Defines a popup page whose constructor loads its layout from compiled XAML.
 */
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.AccountManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePositionPage : PopupPage
    {
        public ClosePositionPage()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
