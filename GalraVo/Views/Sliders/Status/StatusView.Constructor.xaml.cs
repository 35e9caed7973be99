/*
 * Gives the partial StatusView content view its parameterless constructor, which only builds the
 * view's layout from its compiled XAML.
 */
#pragma warning disable RCS1213 // Remove unused member declaration.
#pragma warning disable IDE1006 // Naming Styles
namespace GalraVo.Views.Sliders.Status
{
    using GalraVo.Models;
    using GalraVo.Models.Updater;
    using GalraVo.Utilities;
    using FFImageLoading.Forms;
    using Rg.Plugins.Popup.Extensions;
    using Rg.Plugins.Popup.Services;
    using Xamarin.CommunityToolkit.Effects;
    using Xamarin.CommunityToolkit.Extensions;

    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class StatusView : Xamarin.Forms.ContentView
    {
        public StatusView()
        {
            // Loads the XAML and assigns its named elements, so these fields are null before this
            // call.
            this.InitializeComponent();
        }
    }
}
