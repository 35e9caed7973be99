using GalraVo.Views.Template;
using Xamarin.Forms;

namespace GalraVo.Views.Info 
{
    public partial class StockDetailView : ContentView 
    {
        public StockDetailView() 
        {
            InitializeComponent();
        }

        private DataTemplate CreateMoneyBarTemplate() 
        {
            // The factory runs on each instantiation, so every use gets its own MoneyBarView.
            return new DataTemplate(() => 
            {
                var moneyBar = new MoneyBarView { StyleId = "MoneyBar" };
                // Rebinds the bar's own context to the inherited context's MoneyData, so the bar's
                // bindings resolve against the money data.
                moneyBar.SetBinding(BindingContextProperty, new Binding("MoneyData"));
                return moneyBar;
            });
        }
    }
}
