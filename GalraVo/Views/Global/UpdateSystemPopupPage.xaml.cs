/*
 * Defines a popup page for the Rg.Plugins.Popup library, whose layout comes from XAML compiled at
 * build time.
 */
namespace GalraVo.Views.Global {
    /// <summary>
    ///UpdateSystemPopupPage
    /// </summary>
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class UpdateSystemPopupPage : global::Rg.Plugins.Popup.Pages.PopupPage {
        
        public UpdateSystemPopupPage() {
            // Builds the controls declared in the page's XAML, so it must run before any named
            // element is used.
            InitializeComponent();
        }
    }
}
