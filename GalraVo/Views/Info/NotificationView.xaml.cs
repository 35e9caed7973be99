/*
 * Notification content view whose code-behind only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NotificationView : ContentView
    {
        public NotificationView()
        {
            InitializeComponent();
        }
    }
}
