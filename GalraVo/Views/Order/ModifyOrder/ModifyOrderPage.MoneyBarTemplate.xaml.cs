/*
 * Builds a DataTemplate whose factory creates a new MoneyBarView on each use, gives it its own
 * name scope with itself registered as "MoneyBar", and binds its context to the MoneyBarVM
 * property of the context it inherits.
 */
using GalraVo.Views.Template;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order.ModifyOrder
{
    public partial class ModifyOrderPage : ContentPage
    {
        private static DataTemplate CreateMoneyBarTemplate()
        {
            return new DataTemplate(() =>
            {
                var moneyBar = new MoneyBarView();

                var nameScope = new NameScope();
                NameScope.SetNameScope(moneyBar, nameScope);
                ((INameScope)nameScope).RegisterName("MoneyBar", moneyBar);
                // Only a null StyleId is replaced, so an id the view already set is kept.
                if (moneyBar.StyleId == null)
                {
                    moneyBar.StyleId = "MoneyBar";
                }

                moneyBar.Margin = new Thickness(0);
                moneyBar.SetBinding(BindableObject.BindingContextProperty, new Binding("MoneyBarVM"));
                return moneyBar;
            });
        }
    }
}
