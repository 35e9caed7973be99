/*
 * Defines a popup page, derived from the Rg.Plugins.Popup PopupPage, whose layout comes from XAML
 * compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;

namespace GalraVo.Views.Order.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailCancelPage : PopupPage
    {
        public DetailCancelPage()
        {
            // Builds the XAML layout; named elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
