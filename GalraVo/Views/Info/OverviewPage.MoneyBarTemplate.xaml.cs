/*
 * Builds a list item template in code, where each item becomes a MoneyBarView whose binding
 * context is that item's MoneyBarVM value.
 */
using System.Reactive.Linq;
using GalraVo.Models;
using GalraVo.ViewModels;
using GalraVo.ViewModels.Info;
using GalraVo.Views.Template;
using Lottie.Forms;
using Prism.Services;
using Syncfusion.SfListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OverviewPage : ContentPage
    {
		readonly OverviewPageViewModel _viewModel;

        public OverviewPage()
        {
            InitializeComponent();
        }

        DataTemplate CreateMoneyBarTemplate()
        {
            // The factory runs once for each view the template creates, so every view gets its own
            // name scope and binding.
            return new DataTemplate(() =>
            {
                var moneyBar = new MoneyBarView();
                var nameScope = new NameScope();
                // A separate scope per view keeps the "MoneyBar" name from clashing across items.
                NameScope.SetNameScope(moneyBar, nameScope);
                ((INameScope)nameScope).RegisterName("MoneyBar", moneyBar);
                // StyleId is set only when empty, keeping any value the view already assigns.
                if (moneyBar.StyleId == null)
                {
                    moneyBar.StyleId = "MoneyBar";
                }
                // The path resolves against the item the template is applied to.
                moneyBar.SetBinding(BindingContextProperty, new Binding("MoneyBarVM"));
                return moneyBar;
            });
        }
    }
}
