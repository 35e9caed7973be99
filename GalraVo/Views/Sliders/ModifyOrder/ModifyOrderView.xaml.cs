/*
 * Content view that lets callers move keyboard focus to its price or quantity entry, posting each
 * focus change to the UI thread.
 */
using GalraVo.Services;
using Prism.Navigation;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.ModifyOrder
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ModifyOrderView : ContentView
    {
        public ModifyOrderView()
        {
            InitializeComponent();
        } 
        public void SetFocusPrice()
        {
            // Focus is queued, so it has not happened yet when this method returns.
            Device.BeginInvokeOnMainThread(() =>
            {
                entryPrice.Focus();
            });
        }
        public void SetFocusQuantity()
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                entryQuantity.Focus();
            });
        }          
    }
}
