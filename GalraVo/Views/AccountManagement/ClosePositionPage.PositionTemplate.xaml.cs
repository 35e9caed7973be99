/*
 * Builds, in code, the row template for the close-position popup list: one ViewCell holding a
 * five-column grid whose labels bind to each row item's Symbol, Quantity, PricePosition and
 * Notification properties. LoadPositionTemplate asks CreateColumn for a horizontal stack per
 * column and adds a label to it, plus a thin separator from CreateSeparator in the first four
 * columns. It then adds a divider across the second row. Colors, fonts and the money converter
 * come from FindResource, which checks the page's own resources before the application's.
 */
using GalraVo.Helpers;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace GalraVo.Views.AccountManagement
{
    public partial class ClosePositionPage : PopupPage
    {
        /// <summary>
        /// Builds a new cell on every call; all bindings except the tap command resolve against the
        /// cell's binding context, the row item.
        /// </summary>
        private ViewCell LoadPositionTemplate()
        {
            var grid = new Grid
            {
                ColumnSpacing = 0d,
                RowSpacing = 0d,
                Padding = new Thickness(0d),
                Margin = new Thickness(0d),
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The star widths 4:2:2:3:4 split the width into fifteenths; on a row 300 units wide
            // the columns get 80, 40, 40, 60 and 80.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            // The first row keeps the default star height and takes all space left after the
            // second row, which is a fixed 0.5 units high for the divider.
            grid.RowDefinitions.Add(new RowDefinition());
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });

            // Symbol
            var symbolLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("ColorPriceUp"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // No converter is given here, so the Symbol value is shown as it converts to text.
            symbolLabel.SetBinding(Label.TextProperty, new Binding("Symbol"));
            var symbolColumn = CreateColumn(0);
            symbolColumn.Children.Add(symbolLabel);
            symbolColumn.Children.Add(CreateSeparator());
            grid.Children.Add(symbolColumn);

            // Side
            var sideLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1121"),
                TextColor = (Color)FindResource("ColorPriceUp"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The side label has no binding; its text comes once from Translate, so every row
            // shows the same side text.
            var sideColumn = CreateColumn(1);
            sideColumn.Children.Add(sideLabel);
            sideColumn.Children.Add(CreateSeparator());
            grid.Children.Add(sideColumn);

            // Quantity
            var quantityLabel = new Label
            {
                Margin = new Thickness(0d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)FindResource("ColorPriceUp"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // Quantity goes through the StringToMoney converter resource; the cast fails when the
            // template is built if that resource is not an IValueConverter.
            quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity", converter: (IValueConverter)FindResource("StringToMoney")));
            var quantityColumn = CreateColumn(2);
            quantityColumn.Children.Add(quantityLabel);
            quantityColumn.Children.Add(CreateSeparator());
            grid.Children.Add(quantityColumn);

            // Price
            var priceLabel = new Label
            {
                Margin = new Thickness(0d, 0d, 5d, 0d),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = Translate("1263"),
                TextColor = (Color)FindResource("ColorPriceUp"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // While PricePosition matches "true", the setter below swaps the translated price text
            // for a single space, blanking the column; otherwise the translated text shows.
            var pricePositionTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("PricePosition"),
                Value = "true"
            };
            pricePositionTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = " " });
            priceLabel.Triggers.Add(pricePositionTrigger);
            var priceColumn = CreateColumn(3);
            priceColumn.Children.Add(priceLabel);
            priceColumn.Children.Add(CreateSeparator());
            grid.Children.Add(priceColumn);

            // Notification
            var notificationLabel = new Label
            {
                FontSize = (double)FindResource("FontSizeSmall"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("ColorPriceUp"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            notificationLabel.SetBinding(Label.TextProperty, new Binding("Notification"));
            // When Notification equals the text Translate returns for "1179", the setters below
            // color it with ColorPriceDown and underline it.
            var errorTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Notification"),
                Value = Translate("1179")
            };
            errorTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("ColorPriceDown") });
            errorTrigger.Setters.Add(new Setter { Property = Label.TextDecorationsProperty, Value = TextDecorations.Underline });
            notificationLabel.Triggers.Add(errorTrigger);
            var showErrorTap = new TapGestureRecognizer();
            // The source is the page itself, so this path reads ShowErrorCommand from the page's
            // binding context, not from the row item.
            showErrorTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowErrorCommand", source: this));
            // The "." path passes the whole row item to the command. The recognizer is attached
            // whatever the trigger state, so any notification text can be tapped.
            showErrorTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            notificationLabel.GestureRecognizers.Add(showErrorTap);
            // The last column gets no separator, so only four vertical separators appear.
            var notificationColumn = CreateColumn(4);
            notificationColumn.Children.Add(notificationLabel);
            grid.Children.Add(notificationColumn);

            // Row divider
            var divider = new BoxView
            {
                Margin = new Thickness(0d),
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The divider sits in the thin second row and spans all five columns.
            Grid.SetRow(divider, 1);
            Grid.SetColumn(divider, 0);
            Grid.SetColumnSpan(divider, 5);
            grid.Children.Add(divider);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Places a horizontal stack in row 0 at the given column, so a label and its separator sit
        /// side by side with no spacing.
        /// </summary>
        private static StackLayout CreateColumn(int column)
        {
            var stack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0d,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(stack, 0);
            Grid.SetColumn(stack, column);
            return stack;
        }

        /// <summary>
        /// Returns a 0.5-wide vertical line; End alignment pushes it to the right edge of its
        /// column's stack.
        /// </summary>
        private BoxView CreateSeparator()
        {
            return new BoxView
            {
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5
            };
        }

        /// <summary>
        /// Page-level resources take precedence; otherwise the application dictionary's indexer is
        /// used, which throws if the key is missing there as well.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
