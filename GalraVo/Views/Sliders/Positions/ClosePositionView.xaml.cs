using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Positions
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClosePositionView : ContentView
    {
        public ClosePositionView()
        {
            InitializeComponent();

            // The .xaml holds the selector with two empty templates: the rows are built in code,
            // a short position's by DataTemplateLoad and a long position's by
            // BuyPositionRowTemplate.
            var selector = (PositionTemplateSelector)Resources["positionTemplateSelector"];
            selector.SellTemplate = DataTemplateLoad();
            var buyTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)buyTemplate).LoadTemplate = new BuyPositionRowTemplate
            {
                parentValues = new object[] { buyTemplate, Resources, this },
                root = this
            }.LoadDataTemplate;
            selector.BuyTemplate = buyTemplate;
        }

        /// <summary>
        /// Clearing the selection raises this event again with a null item; setting null again
        /// changes nothing.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // don't allow select highlight
            if (sender is ListView l)
                l.SelectedItem = null;
        }
    }
}
