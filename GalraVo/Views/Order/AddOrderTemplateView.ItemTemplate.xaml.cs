/*
 * Builds the row template for a list in this popup: each row is a ViewCell with the bound item's
 * text above a one-unit gray divider, with the font style and divider color looked up in the
 * page's resources first and then the application's.
 */
using Rg.Plugins.Popup.Pages;
using Rg.Plugins.Popup.Services;
using Syncfusion.XForms.ComboBox;
using Xamarin.CommunityToolkit.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order
{
    public partial class AddOrderTemplateView : PopupPage
    {
        private DataTemplate CreateItemTemplate()
        {
            // The factory runs for each cell created, so every row gets its own label, divider and
            // layout.
            return new DataTemplate(() =>
            {
                var itemLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = (Style)FindResource("FontLabelRegular"),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Binding to "." shows the item itself rather than one of its properties.
                itemLabel.SetBinding(Label.TextProperty, ".");

                // This key must resolve somewhere, because unboxing a null lookup result to Color
                // throws.
                var divider = new BoxView
                {
                    BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };

                var layout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                layout.Children.Add(itemLabel);
                // The divider is added after the label so it is drawn beneath the text.
                layout.Children.Add(divider);

                return new ViewCell { View = layout };
            });
        }

        /// <summary>
        /// Page-level entries override application-wide ones with the same key; null means neither
        /// dictionary has it.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            return null;
        }
    }
}
