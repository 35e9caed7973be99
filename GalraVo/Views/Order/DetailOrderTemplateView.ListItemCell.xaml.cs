/*
 * Shows a popup page whose list renders each bound item as text in a white row with a thin gray
 * divider beneath it. The constructor loads the XAML, shows the price frame and sets a row
 * template. For each row, the template builds a fresh cell, resolving its style and color through
 * a lookup that checks the page's resources first, then the application's, and throws if neither
 * has the key.
 */
using GalraVo.Controls;
using GalraVo.ViewModels.Login;
using GalraVo.ViewModels.Order;
using Prism.Commands;
using Rg.Plugins.Popup.Extensions;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DetailOrderTemplateView : PopupPage
	{
		public DetailOrderTemplateView ()
		{
			InitializeComponent ();
            FramePrice.IsVisible = true;
            ListView.ItemTemplate = new DataTemplate(CreateListItemCell);
		}

        private object CreateListItemCell()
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
            // Binding to "." uses the whole item as the text, so each row shows the item's string
            // form.
            itemLabel.SetBinding(Label.TextProperty, ".");

            var separator = new BoxView
            {
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HeightRequest = 1,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };

            var itemLayout = new StackLayout
            {
                Padding = new Thickness(0, 10, 0, 0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            itemLayout.Children.Add(itemLabel);
            itemLayout.Children.Add(separator);

            return new ViewCell { View = itemLayout };
        }

        private object FindResource(string key)
        {
            object value;
            // Page resources can be null, so this is checked before the lookup; page entries
            // override application entries with the same key.
            if (Resources != null && Resources.TryGetValue(key, out value))
                return value;
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // A missing key fails when the first row is built, not when the page is constructed.
            throw new XamlParseException("StaticResource not found for key " + key);
        }
    }
}
