/*
 * Code-behind for a popup page that sets view-model flags as the price entry gains or loses focus,
 * and clears the profit, loss and spread inputs when certain condition types are chosen. Each
 * handler reads its view model by casting BindingContext, so the context must be an
 * AddOrderTemplateViewViewModel before these events fire.
 */
using GalraVo.ViewModels.Order;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Syncfusion.XForms.ComboBox;

namespace GalraVo.Views.Order
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddOrderTemplateView : PopupPage
    {
        public AddOrderTemplateView()
        {
            InitializeComponent();
            // The price suggestions' rows come from CreateItemTemplate (AddOrderTemplateView.ItemTemplate).
            PriceSuggestionListView.ItemTemplate = CreateItemTemplate();
        }

        private void PriceEntry_Focused(object sender, FocusEventArgs e)
        {
            var vm = (AddOrderTemplateViewViewModel)BindingContext;
            vm.IsCheckFocus = true;
            // Suggestions are shown only when the search text is not a number: "12.5" hides the
            // combobox, while "ab", an empty string or null shows it.
            if (double.TryParse(vm.TextPriceSearch, out double _))
            {
                vm.IsShowCombobox = false;
            }
            else
            {
                vm.IsShowCombobox = true;
            }
        }

        private void PriceEntry_Unfocused(object sender, FocusEventArgs e)
        {
            var vm = (AddOrderTemplateViewViewModel)BindingContext;
            vm.IsCheckFocus = false;
            // Leaving the entry always ends with the combobox hidden.
            if (vm.IsShowCombobox)
            {
                vm.IsShowCombobox = false;
            }
        }

        private void ConditionTypeCombobox_SelectionChanged(object sender, Syncfusion.XForms.ComboBox.SelectionChangedEventArgs e)
        {
            var vm = (AddOrderTemplateViewViewModel)BindingContext;
            // If vm is null, every comparison is false and nothing is cleared; condition indexes 3
            // and above keep their entered values.
            if (vm?.CurrentConditionTypeIndex == 0 || vm?.CurrentConditionTypeIndex == 1 || vm?.CurrentConditionTypeIndex == 2)
            {
                vm.NewProfit = "";
                vm.NewLossNo = "";
                vm.NewSpread = "";
            }
        }
    }
}
