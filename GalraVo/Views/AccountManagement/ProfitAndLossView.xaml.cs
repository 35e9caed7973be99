/*
 * Xamarin.Forms view whose layout comes from its compiled XAML; constructing it just loads that
 * markup.
 */
using GalraVo.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.AccountManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProfitAndLossView : ContentView
    {
        private int previousIndex;
        public ProfitAndLossView()
        {
            // Named XAML elements stay null until this call builds them.
            InitializeComponent();
        }
    }
}
