/*
 * Builds, in code, one list cell for a sell order: a ViewCell holding a five-column Grid with
 * symbol, quantity and price labels, cancel and modify buttons, and a thin bottom line. Labels and
 * the modify button's trigger bind to properties of the row item (Symbol, Quantity, Price,
 * ConditionTypeValue). The buttons bind their commands to the binding context of an element named
 * "Page" and pass the row item as the parameter. Colours, fonts and converters come from
 * GetResource, which searches the parentValues elements before the application resources.
 * parentValues must be set before LoadDataTemplate runs and must hold an element whose name scope
 * knows "Page", or FindReference throws while the cell is built.
 */
using System.Collections.Generic;
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order.ModifyOrder
{
    public partial class ModifyOrderPage
    {
        private sealed partial class SellOrderRowTemplate
        {
            /// <summary>
            /// Searched in array order by GetResource and FindReference, so the first element that
            /// has a key or name wins.
            /// </summary>
            internal object[] parentValues;

            /// <summary>
            /// Builds a new cell tree on each call, so every row gets its own views and its own
            /// name scope.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                // Giving each cell its own scope lets every row register the name "layoutButton"
                // without clashing with other rows.
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                // Right margin for the numeric labels: 5 on iOS, 10 on Android, zero on any other
                // platform. Thickness is a struct, so the quantity and price labels each get their
                // own copy.
                var priceMargin = Device.RuntimePlatform == Device.iOS
                    ? new Thickness(0, 0, 5, 0)
                    : Device.RuntimePlatform == Device.Android ? new Thickness(0, 0, 10, 0) : default(Thickness);

                // Star widths 5 : 2.5 : 3.5 : 4 : 4 add up to 19, so on a 380-wide row the columns
                // get 100, 50, 70, 80 and 80. The row heights 34 + 1 match the 35 height request.
                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    HeightRequest = 35,
                    RowSpacing = 0,
                    ColumnDefinitions =
                    {
                        new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(2.5, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(3.5, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                        new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                    },
                    RowDefinitions =
                    {
                        new RowDefinition { Height = new GridLength(34) },
                        new RowDefinition { Height = new GridLength(1) }
                    }
                };

                // Symbol column
                var symbolLayout = CreateColumnLayout(0);
                var symbolLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)GetResource("ColorPriceDown"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // Paths without a source resolve against the cell's binding context, which is the
                // row item.
                symbolLabel.SetBinding(Label.TextProperty, new Binding("Symbol"));
                symbolLayout.Children.Add(symbolLabel);
                symbolLayout.Children.Add(CreateVerticalSeparator());
                grid.Children.Add(symbolLayout);

                // Quantity column
                var quantityLayout = CreateColumnLayout(1);
                var quantityLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = (Color)GetResource("ColorPriceDown"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = priceMargin
                };
                // Uses the StringToMoney converter with no parameter.
                quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity", converter: (IValueConverter)GetResource("StringToMoney")));
                quantityLayout.Children.Add(quantityLabel);
                quantityLayout.Children.Add(CreateVerticalSeparator());
                grid.Children.Add(quantityLayout);

                // Price column
                var priceLayout = CreateColumnLayout(2);
                var priceLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    TextColor = (Color)GetResource("ColorPriceDown"),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = priceMargin
                };
                // Unlike the quantity binding, this passes the string "2" as the converter
                // parameter. How it is used is up to the converter.
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)GetResource("StringToMoney"), converterParameter: "2"));
                priceLayout.Children.Add(priceLabel);
                priceLayout.Children.Add(CreateVerticalSeparator());
                grid.Children.Add(priceLayout);

                // Cancel column
                var layoutButton = CreateColumnLayout(3);
                ((INameScope)nameScope).RegisterName("layoutButton", layoutButton);
                // Keeps any StyleId already present and only fills in the registered name when
                // none is set.
                if (layoutButton.StyleId == null)
                {
                    layoutButton.StyleId = "layoutButton";
                }

                var cancelButton = new Button
                {
                    Padding = new Thickness(3),
                    BackgroundColor = (Color)GetResource("ColorBackgroundCancel"),
                    CornerRadius = 12,
                    FontFamily = (string)GetResource("FontFamilyRegular"),
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = Translate("1194"),
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 60
                };
                // The command is read from the "Page" element's binding context, not from the row
                // item. The "." binding on the next line then hands the row item to that command.
                // FindReference throws here if "Page" cannot be found.
                cancelButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigationCancelCommand", source: FindReference("Page")));
                cancelButton.SetBinding(Button.CommandParameterProperty, new Binding("."));
                layoutButton.Children.Add(cancelButton);

                // Shown on every platform except iOS. The separator added below is shown on every
                // platform except Android. iOS and Android therefore show exactly one of the two,
                // while other platforms show both.
                var androidSeparatorLayout = new StackLayout
                {
                    IsVisible = Device.RuntimePlatform != Device.iOS
                };
                androidSeparatorLayout.Children.Add(CreateVerticalSeparator());
                layoutButton.Children.Add(androidSeparatorLayout);

                var iosSeparator = CreateVerticalSeparator();
                iosSeparator.IsVisible = Device.RuntimePlatform != Device.Android;
                layoutButton.Children.Add(iosSeparator);
                grid.Children.Add(layoutButton);

                // Modify column
                var modifyLayout = CreateColumnLayout(4);
                var modifyButton = new Button
                {
                    Padding = new Thickness(3),
                    BackgroundColor = (Color)GetResource("ColorFENNEVOButtonOrangeDisable"),
                    CornerRadius = 12,
                    FontFamily = (string)GetResource("FontFamilyRegular"),
                    HeightRequest = 25,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = Translate("1195"),
                    TextColor = Color.White,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 60
                };
                modifyButton.SetBinding(Button.CommandProperty, new Binding("BindingContext.NavigationModifyCommand", source: FindReference("Page")));
                modifyButton.SetBinding(Button.CommandParameterProperty, new Binding("."));

                // While the row's ConditionTypeValue equals the empty string, the background
                // switches from the disabled orange to ColorFENNEVOButtonOrange. For any other
                // value, the disabled colour set above stays in place.
                var modifyTrigger = new DataTrigger(typeof(Button))
                {
                    Binding = new Binding("ConditionTypeValue"),
                    Value = "",
                    Setters =
                    {
                        new Setter
                        {
                            // The setter value is taken uncast from GetResource, so the resource
                            // must already be a Color for the trigger to apply it.
                            Property = VisualElement.BackgroundColorProperty,
                            Value = GetResource("ColorFENNEVOButtonOrange")
                        }
                    }
                };
                modifyButton.Triggers.Add(modifyTrigger);
                modifyLayout.Children.Add(modifyButton);
                grid.Children.Add(modifyLayout);

                // Bottom line
                var bottomLine = new BoxView
                {
                    Margin = new Thickness(0),
                    BackgroundColor = (Color)GetResource("ColorFENNEVOLightGray"),
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // Places the line in the 1-unit second row, spanning all five columns, so it runs
                // under the whole row.
                Grid.SetRow(bottomLine, 1);
                Grid.SetColumn(bottomLine, 0);
                Grid.SetColumnSpan(bottomLine, 5);
                grid.Children.Add(bottomLine);

                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Horizontal stack in row 0 of the given column. Content and its separator sit side by
            /// side, and the separator's End alignment pushes it to the right edge of the column.
            /// </summary>
            private static StackLayout CreateColumnLayout(int column)
            {
                var layout = new StackLayout
                {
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
            /// Returns a fresh BoxView on each call because a view can have only one parent, so
            /// each column needs its own separator.
            /// </summary>
            private BoxView CreateVerticalSeparator()
            {
                return new BoxView
                {
                    BackgroundColor = (Color)GetResource("ColorFENNEVOLightGray"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 0.5
                };
            }

            /// <summary>
            /// Runs TranslateExtension directly with a null service provider and returns its result
            /// cast to string.
            /// </summary>
            private static string Translate(string key)
            {
                var extension = new TranslateExtension { Text = key };
                return (string)((IMarkupExtension)extension).ProvideValue(null);
            }

            /// <summary>
            /// Checks each VisualElement in parentValues that has its own Resources dictionary,
            /// then the application resources. A missing key throws KeyNotFoundException, which
            /// stops the whole cell from being built.
            /// </summary>
            private object GetResource(string key)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var resource))
                        {
                            return resource;
                        }
                    }
                }

                if (Application.Current?.Resources != null && Application.Current.Resources.TryGetValue(key, out var applicationResource))
                {
                    return applicationResource;
                }

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Asks the name scope of each BindableObject in parentValues for the name and returns
            /// the first non-null hit. Items with no name scope are skipped.
            /// </summary>
            private object FindReference(string name)
            {
                if (parentValues != null)
                {
                    foreach (var value in parentValues)
                    {
                        if (value is BindableObject bindable)
                        {
                            var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                            if (found != null)
                            {
                                return found;
                            }
                        }
                    }
                }

                // Reached when parentValues is null or no scope knows the name, so a cell cannot
                // be built without a named page.
                throw new KeyNotFoundException($"Can not find the object referenced by `{name}`");
            }
        }
    }
}
