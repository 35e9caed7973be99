/*
 * Builds, in code, the cell for one row of a list of orders that close positions.
 * CreatePositionCell lays out a two-row Grid with five proportional columns in the top row and a
 * thin separator row below, and CreateCellColumn wraps each of the first four cells in a
 * horizontal StackLayout that ends with a vertical divider. Text comes from bindings on the row's
 * binding context (Symbol, Quantity, Price, Notification). Colours, font size and the money
 * converter come from FindResource, and Translate turns a key into localised text through
 * TranslateExtension.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using ContentView = Xamarin.Forms.ContentView;
using TranslateExtension = GalraVo.Helpers.TranslateExtension;


namespace GalraVo.Views.Sliders.Positions
{
    public partial class ConfirmClosePositionView : ContentView
    {
        /// <summary>
        /// Row of an order that closes a position: symbol, side, quantity, price and notification,
        /// in the side's colour (the buy row is the row template of
        /// ConfirmClosePositionView.xaml, which is not built).
        /// </summary>
        private ViewCell CreatePositionCell(bool isBuy)
        {
            // This resource key colours the first four labels; the notification label ignores it
            // and uses its own trigger.
            var sideColor = isBuy ? "ColorPriceUp" : "ColorPriceDown";
            var grid = new Grid
            {
                RowSpacing = 0,
                HeightRequest = 40,
                ColumnSpacing = 0
            };
            // Star widths 4:2:2:3:4 share 15 parts, so a 300-unit-wide row gives columns of 80,
            // 40, 40, 60 and 80.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            // The two row heights, 39 and 1, add up to the grid's HeightRequest of 40.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(39) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var symbolLabel = new Label
            {
                TextColor = (Color)FindResource(sideColor),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            symbolLabel.SetBinding(Label.TextProperty, new Binding("Symbol"));
            grid.Children.Add(CreateCellColumn(symbolLabel), 0, 0);

            // The caption is set once, when the cell is built, from a translation key chosen by
            // side, so it is not bound and will not follow later data changes.
            var captionLabel = new Label
            {
                Text = Translate(isBuy ? "1121" : "1122"),
                TextColor = (Color)FindResource(sideColor),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            grid.Children.Add(CreateCellColumn(captionLabel), 1, 0);

            var quantityLabel = new Label
            {
                TextColor = (Color)FindResource(sideColor),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The direct cast throws if the StringToMoney resource is not an IValueConverter.
            quantityLabel.SetBinding(Label.TextProperty,
                new Binding("Quantity", converter: (IValueConverter)FindResource("StringToMoney")));
            grid.Children.Add(CreateCellColumn(quantityLabel), 2, 0);

            var priceLabel = new Label
            {
                TextColor = (Color)FindResource(sideColor),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Margin = new Thickness(0, 0, 5, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            priceLabel.SetBinding(Label.TextProperty,
                new Binding("Price", BindingMode.OneWay, (IValueConverter)FindResource("StringToMoney")));
            grid.Children.Add(CreateCellColumn(priceLabel), 3, 0);

            // The default colour is the price-up colour for both sides; the trigger below switches
            // it.
            var notificationLabel = new Label
            {
                TextColor = (Color)FindResource("ColorPriceUp"),
                FontSize = (double)FindResource("FontSizeSmall"),
                HorizontalTextAlignment = TextAlignment.Center,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            notificationLabel.SetBinding(Label.TextProperty, new Binding("Notification"));

            // Fires only while Notification equals the translated text of this key exactly; when
            // it stops matching, both setters revert to the label's own values.
            var errorTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Notification"),
                Value = Translate("1179")
            };
            errorTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("ColorPriceDown") });
            errorTrigger.Setters.Add(new Setter { Property = Label.TextDecorationsProperty, Value = TextDecorations.Underline });
            notificationLabel.Triggers.Add(errorTrigger);

            // The command is taken from the BindingContext of Page, not from the row, and the "."
            // binding passes the row's own item as its parameter. The tap is attached whatever the
            // notification says.
            var errorTap = new TapGestureRecognizer();
            errorTap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ShowErrorCommand", source: Page));
            errorTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            notificationLabel.GestureRecognizers.Add(errorTap);

            // Built without CreateCellColumn, so the last column gets no divider on its right.
            var notificationColumn = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            notificationColumn.Children.Add(notificationLabel);
            grid.Children.Add(notificationColumn, 4, 0);

            var bottomLine = new BoxView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0),
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HeightRequest = 0.5
            };
            // Arguments are left, right, top and bottom, with right and bottom exclusive, so the
            // line spans all five columns in row 1.
            grid.Children.Add(bottomLine, 0, 5, 1, 2);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// The content comes first, then a 0.5-wide divider that HorizontalOptions End pushes to
        /// the column's right edge.
        /// </summary>
        private StackLayout CreateCellColumn(View content)
        {
            var column = new StackLayout
            {
                Spacing = 0,
                Orientation = StackOrientation.Horizontal,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            column.Children.Add(content);
            column.Children.Add(new BoxView
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                WidthRequest = 0.5,
                HorizontalOptions = LayoutOptions.End
            });
            return column;
        }

        private object FindResource(string key)
        {
            // This view's own Resources take precedence over the application's dictionary for the
            // same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // A key found in neither dictionary is not caught here.
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // No service provider is passed to ProvideValue, and the result is cast to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
