/*
 * Builds the row cell for a list of orders in StatusView: a grid with three equal-width columns
 * for symbol, buy quantity and sell quantity in its top row, and a thin separator across the
 * bottom row. Tapping the buy or sell column runs a command taken from the view model of the
 * element named "Page". The row item itself is passed as the command parameter. Text colors and
 * the money converter are looked up by key, first in the owner's resources and those of its
 * ancestors, then in the application's resources.
 */
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Status
{
    public partial class StatusView : ContentView
    {
        private sealed class OrderRowTemplate
        {
            /// <summary>
            /// Used both to find the "Page" element and as the starting point for resource lookup.
            /// </summary>
            private readonly StatusView owner;

            public OrderRowTemplate(StatusView owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Each call builds new controls, so no view is shared between rows. The bindings below
            /// read from each cell's own binding context, which is the row item.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    Margin = new Thickness(0),
                    HeightRequest = 35
                };
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // The row heights of 34 and 1 add up to the grid's HeightRequest of 35, leaving
                // the second row only for the separator.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // Symbol column
                var symbolStack = CreateColumn(0);
                var symbolLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                symbolLabel.SetBinding(Label.TextProperty, "Symbol");
                symbolStack.Children.Add(symbolLabel);
                // Because the divider is added after the label and is End-aligned, it sits on the
                // right edge of the column. The sell column gets no divider since it is the last
                // column.
                symbolStack.Children.Add(CreateVerticalDivider());
                grid.Children.Add(symbolStack);

                // Buy column
                var buyStack = CreateQuantityColumn(1, "BindingContext.PlaceBuyOrderCommand", "MaxBuyQty", "ColorPriceUp");
                buyStack.Children.Add(CreateVerticalDivider());
                grid.Children.Add(buyStack);

                // Sell column
                var sellStack = CreateQuantityColumn(2, "BindingContext.PlaceSellOrderCommand", "MaxSellQty", "ColorPriceDown");
                grid.Children.Add(sellStack);

                // Bottom separator
                var separator = new BoxView
                {
                    VerticalOptions = LayoutOptions.Start,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(separator, 0);
                // Spanning all three columns makes the separator run across the full row width.
                Grid.SetColumnSpan(separator, 3);
                Grid.SetRow(separator, 1);
                grid.Children.Add(separator);

                return new ViewCell { View = grid };
            }

            private static StackLayout CreateColumn(int column)
            {
                var stack = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(stack, column);
                Grid.SetRow(stack, 0);
                return stack;
            }

            private static BoxView CreateVerticalDivider()
            {
                return new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    HorizontalOptions = LayoutOptions.End
                };
            }

            private StackLayout CreateQuantityColumn(int column, string commandPath, string quantityPath, string colorKey)
            {
                var stack = CreateColumn(column);

                var tap = new TapGestureRecognizer();
                // The "." path binds the parameter to the row item itself, which is what the page
                // command receives.
                tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                // The "BindingContext." prefix reads the command from the page's view model, not
                // from the row item. The page is found once, when the template is built.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(commandPath, source: owner.FindByName("Page")));
                stack.GestureRecognizers.Add(tap);

                var label = new Label
                {
                    TextColor = (Color)FindResource(colorKey),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Quantities only flow from the item to the label, formatted by the
                // "StringToMoney" converter.
                label.SetBinding(Label.TextProperty, new Binding(quantityPath, BindingMode.OneWay, (IValueConverter)FindResource("StringToMoney")));
                stack.Children.Add(label);

                return stack;
            }

            private object FindResource(string key)
            {
                // Walks from the owner up through its parents, so the nearest definition wins when
                // several ancestors define the same key.
                for (Element element = owner; element != null; element = element.Parent)
                {
                    if (element is VisualElement visual && visual.Resources != null && visual.Resources.TryGetValue(key, out object value))
                        return value;
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out object appValue))
                    return appValue;

                // Throwing here makes a missing key fail while the row is being built, instead of
                // leaving a null color or converter.
                throw new KeyNotFoundException($"Resource '{key}' not found.");
            }
        }
    }
}
