/*
 * Builds, in code, the row view for a list of buy orders. The row is a ViewCell holding a
 * five-column grid: symbol, quantity, price, two command buttons, and a thin line beneath.
 * parentValues supplies ancestor objects that both lookups walk. FindResource searches them for
 * resource entries before falling back to the application's resources, and FindPage searches them
 * for an element named "Page" whose BindingContext supplies the buttons' commands. parentValues
 * must be assigned before LoadDataTemplate is called.
 */
using System.CodeDom.Compiler;
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order.ModifyOrder {
    public partial class ModifyOrderPage : Xamarin.Forms.ContentPage {
        
        private sealed partial class BuyOrderRowTemplate {
            
            /// <summary>
            /// Ancestor objects searched in array order by FindResource and FindPage; both loops
            /// enumerate it directly, so it must not be null.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Every call creates new views, so rows never share instances; the row item becomes
            /// the cell's BindingContext and feeds the relative bindings such as "Symbol".
            /// </summary>
            internal object LoadDataTemplate() {
                var cell = new ViewCell();
                var grid = new Grid {
                    ColumnSpacing = 0,
                    HeightRequest = 35,
                    RowSpacing = 0
                };
                // Star widths 5, 2.5, 3.5, 4 and 4 sum to 19, so the symbol column gets 5/19 of
                // the width (about 26%) and each button column 4/19 (about 21%).
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) });
                // Row 0 holds the content at 34 units and row 1 at 1 unit holds the bottom line,
                // matching the grid's HeightRequest of 35.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var symbolLayout = CreateColumnLayout(0);
                var symbolLabel = new Label { HorizontalOptions = LayoutOptions.CenterAndExpand };
                symbolLabel.SetBinding(Label.TextProperty, new Binding("Symbol"));
                symbolLabel.TextColor = (Color)FindResource("ColorPriceUp");
                symbolLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                symbolLayout.Children.Add(symbolLabel);
                symbolLayout.Children.Add(CreateSeparator());
                grid.Children.Add(symbolLayout);

                var quantityLayout = CreateColumnLayout(1);
                var quantityLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
                // Quantity uses the StringToMoney converter with no parameter, unlike Price below,
                // which passes "2".
                quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity", converter: (IValueConverter)FindResource("StringToMoney")));
                quantityLabel.TextColor = (Color)FindResource("ColorPriceUp");
                quantityLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                quantityLabel.Margin = CreateValueMargin();
                quantityLayout.Children.Add(quantityLabel);
                quantityLayout.Children.Add(CreateSeparator());
                grid.Children.Add(quantityLayout);

                var priceLayout = CreateColumnLayout(2);
                var priceLabel = new Label { HorizontalOptions = LayoutOptions.EndAndExpand };
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)FindResource("StringToMoney"), converterParameter: "2"));
                priceLabel.TextColor = (Color)FindResource("ColorPriceUp");
                priceLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                priceLabel.Margin = CreateValueMargin();
                priceLayout.Children.Add(priceLabel);
                priceLayout.Children.Add(CreateSeparator());
                grid.Children.Add(priceLayout);

                var layoutButton = CreateColumnLayout(3);
                var cancelButton = new Button {
                    Padding = new Thickness(3),
                    BackgroundColor = (Color)FindResource("ColorBackgroundCancel")
                };
                // The binding source is the page found by FindPage, so the path reads the command
                // from the page's BindingContext rather than from the row item.
                cancelButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigationCancelCommand", source: FindPage()));
                // The "." path passes the whole row item as the command parameter, telling the
                // shared command which order was tapped.
                cancelButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                cancelButton.CornerRadius = 12;
                cancelButton.HeightRequest = 25;
                cancelButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
                cancelButton.Text = Translate("1194");
                cancelButton.TextColor = Color.White;
                cancelButton.VerticalOptions = LayoutOptions.CenterAndExpand;
                cancelButton.WidthRequest = 60;
                layoutButton.Children.Add(cancelButton);
                // Two separators with opposite platform visibility: the Android one is wrapped in
                // a StackLayout and the iOS one is added directly, so only one shows on each
                // platform.
                var androidSeparatorLayout = new StackLayout { IsVisible = new OnPlatform<bool> { Android = true, iOS = false } };
                androidSeparatorLayout.Children.Add(CreateSeparator());
                layoutButton.Children.Add(androidSeparatorLayout);
                var iosSeparator = CreateSeparator();
                iosSeparator.IsVisible = new OnPlatform<bool> { Android = false, iOS = true };
                layoutButton.Children.Add(iosSeparator);
                grid.Children.Add(layoutButton);

                var modifyLayout = CreateColumnLayout(4);
                var modifyButton = new Button {
                    Padding = new Thickness(3),
                    BackgroundColor = (Color)FindResource("ColorFENNEVOButtonOrangeDisable")
                };
                // Same pattern as the first button: the command comes from the page's
                // BindingContext and the row item is the parameter.
                modifyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigationModifyCommand", source: FindPage()));
                modifyButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                modifyButton.CornerRadius = 12;
                modifyButton.HeightRequest = 25;
                modifyButton.HorizontalOptions = LayoutOptions.CenterAndExpand;
                modifyButton.Text = Translate("1195");
                modifyButton.TextColor = Color.White;
                modifyButton.VerticalOptions = LayoutOptions.CenterAndExpand;
                modifyButton.WidthRequest = 60;
                // When the row's ConditionTypeValue equals the empty string, the background
                // switches to the non-disabled orange resource; otherwise the color set above
                // stays.
                var noConditionTrigger = new DataTrigger(typeof(Button)) {
                    Binding = new Binding("ConditionTypeValue"),
                    Value = ""
                };
                noConditionTrigger.Setters.Add(new Setter {
                    Property = VisualElement.BackgroundColorProperty,
                    Value = FindResource("ColorFENNEVOButtonOrange")
                });
                modifyButton.Triggers.Add(noConditionTrigger);
                modifyLayout.Children.Add(modifyButton);
                grid.Children.Add(modifyLayout);

                var bottomLine = new BoxView();
                // Placed in row 1 and spanning all five columns, so one line runs under the whole
                // row.
                Grid.SetRow(bottomLine, 1);
                Grid.SetColumn(bottomLine, 0);
                Grid.SetColumnSpan(bottomLine, 5);
                bottomLine.Margin = new Thickness(0);
                bottomLine.BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray");
                // A height of 0.5 sits inside the 1-unit row reserved for it.
                bottomLine.HeightRequest = 0.5;
                bottomLine.HorizontalOptions = LayoutOptions.FillAndExpand;
                grid.Children.Add(bottomLine);

                // Registers the button column under "layoutButton" in a scope attached to this
                // cell, so each row resolves that name to its own instance; StyleId is only filled
                // in when not already set.
                var nameScope = new Xamarin.Forms.Internals.NameScope();
                Xamarin.Forms.Internals.NameScope.SetNameScope(cell, nameScope);
                ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("layoutButton", layoutButton);
                if (layoutButton.StyleId == null) {
                    layoutButton.StyleId = "layoutButton";
                }

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Places a horizontal stack in row 0 of the given column; zero spacing lets the
            /// separator sit flush against the content.
            /// </summary>
            private static StackLayout CreateColumnLayout(int column) {
                var layout = new StackLayout {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(layout, 0);
                Grid.SetColumn(layout, column);
                return layout;
            }

            /// <summary>
            /// Returns a new 0.5-wide vertical line on each call, because a view can have only one
            /// parent. End alignment pushes it to the right edge of its horizontal stack, where it
            /// forms the column divider.
            /// </summary>
            private BoxView CreateSeparator() {
                return new BoxView {
                    BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 0.5
                };
            }

            /// <summary>
            /// The right margin is 10 on Android and 5 on iOS, keeping the end-aligned numbers off
            /// the separator.
            /// </summary>
            private static Thickness CreateValueMargin() {
                return new OnPlatform<Thickness> {
                    Android = new Thickness(0, 0, 10, 0),
                    iOS = new Thickness(0, 0, 5, 0)
                };
            }

            /// <summary>
            /// Resolves the key through TranslateExtension with a null service provider and casts
            /// the result to string.
            /// </summary>
            private static string Translate(string key) {
                IMarkupExtension extension = new TranslateExtension { Text = key };
                return (string)extension.ProvideValue(null);
            }

            /// <summary>
            /// The first VisualElement in parentValues whose Resources contains the key wins.
            /// Without a match, the application dictionary's indexer is used without a check, and
            /// callers cast the result straight to Color or IValueConverter.
            /// </summary>
            private object FindResource(string key) {
                foreach (var parent in parentValues) {
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value)) {
                        return value;
                    }
                }
                return Application.Current.Resources[key];
            }

            /// <summary>
            /// Returns the first non-null result of looking up "Page" on each Element in
            /// parentValues, in array order, or null when none matches.
            /// </summary>
            private object FindPage() {
                foreach (var parent in parentValues) {
                    if (parent is Element element) {
                        var page = element.FindByName("Page");
                        if (page != null) {
                            return page;
                        }
                    }
                }
                return null;
            }
        }
    }
}
