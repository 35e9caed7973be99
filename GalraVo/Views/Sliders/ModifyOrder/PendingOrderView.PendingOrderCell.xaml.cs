/*
 * Builds, in code, the row template for a list of pending orders: a two-row grid whose top row
 * shows symbol, quantity and price, then a cancel button and a modify button, with a thin divider
 * line in the bottom row. Each column is a horizontal stack that ends in a vertical separator,
 * both made by shared helpers. Labels bind to the row's own item. Both buttons bind their commands
 * to the BindingContext of the element named "Page" and pass the item as the parameter. Colours
 * and converters come from FindResource, which checks this view's resources before the
 * application's.
 */
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.ModifyOrder
{
    public partial class PendingOrderView : ContentView
    {
        private ViewCell CreatePendingOrderCell()
        {
            // The buttons use this element as their binding source, so their commands resolve
            // against the page's BindingContext rather than the row item.
            var page = this.FindByName<object>("Page");

            var grid = new Grid
            {
                ColumnSpacing = 0,
                HeightRequest = 40,
                RowSpacing = 0
            };
            // Star weights 5, 2.4, 3.6, 4 and 4 add up to 19, so the symbol column gets 5/19 of
            // the row width and the quantity column about an eighth.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.6, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
            // Row heights of 39 plus 1 match the grid's HeightRequest of 40. The one-unit row
            // holds the bottom divider line.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(39) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            var symbolLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("ColorPriceDown"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            symbolLabel.SetBinding(Label.TextProperty, new Binding("Symbol"));
            var symbolLayout = CreateCellLayout();
            symbolLayout.Children.Add(symbolLabel);
            symbolLayout.Children.Add(CreateVerticalSeparator());
            grid.Children.Add(symbolLayout, 0, 0);

            var quantityLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)FindResource("ColorPriceDown"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = GetPlatformMargin()
            };
            // Quantity goes through the StringToMoney converter with no parameter, while price
            // below passes "2" as its converter parameter.
            quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity", converter: (IValueConverter)FindResource("StringToMoney")));
            var quantityLayout = CreateCellLayout();
            quantityLayout.Children.Add(quantityLabel);
            quantityLayout.Children.Add(CreateVerticalSeparator());
            grid.Children.Add(quantityLayout, 1, 0);

            var priceLabel = new Label
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)FindResource("ColorPriceDown"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = GetPlatformMargin()
            };
            priceLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)FindResource("StringToMoney"), converterParameter: "2"));
            var priceLayout = CreateCellLayout();
            priceLayout.Children.Add(priceLabel);
            priceLayout.Children.Add(CreateVerticalSeparator());
            grid.Children.Add(priceLayout, 2, 0);

            var cancelButton = new Button
            {
                Padding = new Thickness(3),
                BackgroundColor = (Color)FindResource("ColorBackgroundCancel"),
                CornerRadius = 12,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1194"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 60
            };
            // The path reaches through the page to its BindingContext, and the parameter "." is
            // the whole row item, so the command receives the order to cancel.
            cancelButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigationCancelOrderCommand", source: page));
            cancelButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

            // The two separators have opposite platform conditions. Android shows only the wrapped
            // one, iOS only the bare one, and any other platform shows both.
            var androidSeparatorLayout = new StackLayout
            {
                IsVisible = Device.RuntimePlatform != Device.iOS
            };
            androidSeparatorLayout.Children.Add(CreateVerticalSeparator());

            var iosSeparator = CreateVerticalSeparator();
            iosSeparator.IsVisible = Device.RuntimePlatform != Device.Android;

            var buttonLayout = CreateCellLayout();
            buttonLayout.StyleId = "layoutButton";
            buttonLayout.Children.Add(cancelButton);
            buttonLayout.Children.Add(androidSeparatorLayout);
            buttonLayout.Children.Add(iosSeparator);
            grid.Children.Add(buttonLayout, 3, 0);

            var modifyButton = new Button
            {
                Padding = new Thickness(3),
                BackgroundColor = (Color)FindResource("ColorFENNEVOButtonOrangeDisable"),
                CornerRadius = 12,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1195"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 60
            };
            modifyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigationModifyOrderCommand", source: page));
            modifyButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // When the item's ConditionTypeValue equals the trigger's Value, the background
            // switches from the disabled orange resource to the enabled one. The trigger changes
            // only the colour; the command binding stays in place either way.
            var conditionTrigger = new DataTrigger(typeof(Button))
            {
                Binding = new Binding("ConditionTypeValue"),
                Value = ""
            };
            conditionTrigger.Setters.Add(new Setter
            {
                Property = VisualElement.BackgroundColorProperty,
                Value = FindResource("ColorFENNEVOButtonOrange")
            });
            modifyButton.Triggers.Add(conditionTrigger);

            var modifyLayout = CreateCellLayout();
            modifyLayout.Children.Add(modifyButton);
            grid.Children.Add(modifyLayout, 4, 0);

            var bottomLine = new BoxView
            {
                Margin = new Thickness(0),
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The line spans columns 0 up to 5, which covers all five, and row 1 only, the
            // one-unit divider row.
            grid.Children.Add(bottomLine, 0, 5, 1, 2);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Spacing 0 keeps each column's trailing separator flush against its content, and
        /// FillAndExpand lets the stack fill its grid cell.
        /// </summary>
        private static StackLayout CreateCellLayout()
        {
            return new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
        }

        /// <summary>
        /// End alignment pushes the half-unit-wide bar to the right edge of the horizontal stack
        /// that holds it.
        /// </summary>
        private BoxView CreateVerticalSeparator()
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
        /// The right margin keeps end-aligned numbers from touching the separator: 10 on Android, 5
        /// on iOS, and zero on any other platform.
        /// </summary>
        private static Thickness GetPlatformMargin()
        {
            switch (Device.RuntimePlatform)
            {
                case Device.Android:
                    return new Thickness(0, 0, 10, 0);
                case Device.iOS:
                    return new Thickness(0, 0, 5, 0);
                default:
                    return default(Thickness);
            }
        }

        /// <summary>
        /// A key in this view's own dictionary wins over the same key at application level. If the
        /// key is in neither, the application dictionary's indexer throws instead of returning
        /// null.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }
    }
}
