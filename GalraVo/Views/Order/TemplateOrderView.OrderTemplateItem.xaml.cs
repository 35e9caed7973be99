/*
 * Builds in code the row view for one order template: a grid with a buy button, labels bound to
 * the item's fields, a sell button and a separator line. Relative bindings resolve against the
 * row's BindingContext, while both buttons reach their commands through OrderTemplateListView's
 * BindingContext and pass the row's item as the parameter. Data triggers swap label text and
 * toggle visibility from OrderType and IsVisibleDelete. The static and instance helpers at the end
 * build one-setter triggers, translate keys and look up resources for the builder.
 */
using Syncfusion.Licensing;
using System;
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalraVo.ViewModels.Order;
using Syncfusion.SfDataGrid.XForms;

namespace GalraVo.Views.Order
{
    public partial class TemplateOrderView : ContentView
    {        
        private View CreateOrderTemplateItem()
        {
            // Padding is on the left side only, and zero spacing lets the cells and the separator
            // meet with no gaps.
            var itemGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(8, 0, 0, 0),
                BackgroundColor = Color.White,
                ColumnSpacing = 0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The buy and sell columns have fixed widths of 40 and 48, and the six star columns
            // between them share the rest in the ratio 1:1.2:1:1:1:1. For example, with 620 units
            // left over, the total weight of 6.2 gives 100 to each plain column and 120 to the
            // symbol column.
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.2, GridUnitType.Star) });
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition());
            itemGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(48) });
            // The first row sizes to the content, and the 0.5-high second row holds only the
            // separator.
            itemGrid.RowDefinitions.Add(new RowDefinition());
            itemGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });

            var buyButton = new Button
            {
                Margin = new Thickness(0, 8, 0, 8),
                Padding = new Thickness(0),
                BackgroundColor = FindResource<Color>("ColorFENNEVOGreen"),
                CornerRadius = 8,
                FontFamily = FindResource<string>("FontFamilyRegular"),
                FontSize = 13,
                Text = Translate("1121"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            // No row is set here, so the button uses the default row 0.
            Grid.SetColumn(buyButton, 0);
            // The row's own BindingContext is the item and not the view model, so the command path
            // starts from OrderTemplateListView's BindingContext. Binding "." then passes the
            // whole item, which tells the command which template was tapped.
            buyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.TemplateOrderVM.BuyTemplateClickedCommand", source: OrderTemplateListView));
            buyButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            itemGrid.Children.Add(buyButton);

            var orderTypeLabel = new Label();
            Grid.SetRow(orderTypeLabel, 0);
            Grid.SetColumn(orderTypeLabel, 1);
            // The raw OrderType is the default text. Each trigger replaces it only when OrderType
            // matches one of "1" to "5", and any other value is shown as it is.
            orderTypeLabel.SetBinding(Label.TextProperty, "OrderType");
            orderTypeLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "OrderType", "1", Label.TextProperty, Translate("1289")));
            orderTypeLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "OrderType", "2", Label.TextProperty, Translate("1290")));
            orderTypeLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "OrderType", "3", Label.TextProperty, Translate("1291")));
            orderTypeLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "OrderType", "4", Label.TextProperty, Translate("1292")));
            orderTypeLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "OrderType", "5", Label.TextProperty, Translate("1293")));
            itemGrid.Children.Add(orderTypeLabel);

            var symbolLabel = new Label
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                HorizontalTextAlignment = TextAlignment.Start
            };
            Grid.SetRow(symbolLabel, 0);
            Grid.SetColumn(symbolLabel, 2);
            symbolLabel.SetBinding(Label.TextProperty, "Symbol");
            itemGrid.Children.Add(symbolLabel);

            var quantityLabel = new Label();
            Grid.SetRow(quantityLabel, 0);
            Grid.SetColumn(quantityLabel, 3);
            quantityLabel.SetBinding(Label.TextProperty, "Quantity");
            itemGrid.Children.Add(quantityLabel);

            var priceLabel = new Label();
            Grid.SetRow(priceLabel, 0);
            Grid.SetColumn(priceLabel, 4);
            // The converter comes from the resource lookup, so a missing "StringToMoney" entry
            // leaves the converter null.
            priceLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: FindResource<IValueConverter>("StringToMoney"), converterParameter: "3"));
            itemGrid.Children.Add(priceLabel);

            var profitSpan = new Span
            {
                TextColor = Color.FromRgb(71, 165, 64),
                FontSize = 12,
                FontFamily = FindResource<string>("FontFamilyRegular")
            };
            profitSpan.SetBinding(Span.TextProperty, "ProfitNo");
            var lossSpan = new Span
            {
                TextColor = FindResource<Color>("ColorFENNEVORed"),
                FontSize = 12,
                FontFamily = FindResource<string>("FontFamilyRegular")
            };
            lossSpan.SetBinding(Span.TextProperty, "LossNo");
            // The profit and loss values are stacked on two lines inside one label by putting a
            // newline span between them.
            var profitLossText = new FormattedString();
            profitLossText.Spans.Add(profitSpan);
            profitLossText.Spans.Add(new Span { Text = "\n" });
            profitLossText.Spans.Add(lossSpan);

            var profitLossLabel = new Label { FormattedText = profitLossText };
            Grid.SetRow(profitLossLabel, 0);
            Grid.SetColumn(profitLossLabel, 5);
            // This label and profitLabel share column 5. When OrderType matches "2", this label
            // hides and profitLabel shows, so only one of them is visible at a time.
            profitLossLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "OrderType", "2", VisualElement.IsVisibleProperty, false));
            itemGrid.Children.Add(profitLossLabel);

            // The label starts hidden so that it does not overlap the combined profit and loss
            // label for other order types.
            var profitLabel = new Label
            {
                TextColor = Color.FromRgb(71, 165, 64),
                IsVisible = false,
                FontFamily = FindResource<string>("FontFamilyRegular")
            };
            Grid.SetRow(profitLabel, 0);
            Grid.SetColumn(profitLabel, 5);
            profitLabel.SetBinding(Label.TextProperty, "ProfitNo");
            profitLabel.Triggers.Add(CreateDataTrigger(typeof(Label), "OrderType", "2", VisualElement.IsVisibleProperty, true));
            itemGrid.Children.Add(profitLabel);

            var spreadLabel = new Label();
            Grid.SetRow(spreadLabel, 0);
            Grid.SetColumn(spreadLabel, 6);
            spreadLabel.SetBinding(Label.TextProperty, "Spread");
            itemGrid.Children.Add(spreadLabel);

            var sellButton = new Button
            {
                Margin = new Thickness(0, 8, 8, 8),
                Padding = new Thickness(0),
                BackgroundColor = FindResource<Color>("ColorFENNEVORed"),
                CornerRadius = 8,
                FontFamily = FindResource<string>("FontFamilyRegular"),
                FontSize = 13,
                Text = Translate("1122"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(sellButton, 0);
            Grid.SetColumn(sellButton, 7);
            sellButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.TemplateOrderVM.SellTemplateClickedCommand", source: OrderTemplateListView));
            sellButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
            // The sell button hides while IsVisibleDelete matches "True", which leaves column 7
            // empty for that row.
            sellButton.Triggers.Add(CreateDataTrigger(typeof(Button), "IsVisibleDelete", "True", VisualElement.IsVisibleProperty, false));
            itemGrid.Children.Add(sellButton);

            var separator = new BoxView
            {
                BackgroundColor = FindResource<Color>("ColorFENNEVOLightGray")
            };
            // The separator spans all eight columns in the thin second row and draws a line under
            // each item.
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 8);
            itemGrid.Children.Add(separator);

            return itemGrid;
        }

        /// <summary>
        /// Builds a trigger that binds to path on the element's BindingContext and applies the
        /// single setter while the bound value equals value. When the value stops matching, the
        /// property goes back to its earlier value.
        /// </summary>
        private static DataTrigger CreateDataTrigger(Type targetType, string path, object value, BindableProperty property, object setterValue)
        {
            var trigger = new DataTrigger(targetType)
            {
                Binding = new Binding(path),
                Value = value
            };
            trigger.Setters.Add(new Setter { Property = property, Value = setterValue });
            return trigger;
        }

        private static string Translate(string key)
        {
            // ProvideValue is called with a null service provider, and the result is cast to
            // string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        /// <summary>
        /// The lookup checks the view's own Resources first and falls back to the application
        /// resources. If the key is in neither, appValue is null, and casting it to a value type
        /// such as Color throws. A missing key only yields null when T is a reference type.
        /// </summary>
        private T FindResource<T>(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var localValue))
                return (T)localValue;
            Application.Current.Resources.TryGetValue(key, out var appValue);
            return (T)appValue;
        }
    }
}
