/*
 * Builds the row that shows one order in the cancel-order list. Each row is a ViewCell holding a
 * five-column grid of bound labels for transaction ID, symbol, quantity, price and note, with thin
 * vertical separators and a bottom rule. Styling values come from FindResource, which walks
 * parentValues nearest first and then falls back to application resources. The note's tap command
 * is taken from the element named "Page" in the parents' name scopes. Because both lookups iterate
 * parentValues, it must be set before LoadDataTemplate is called.
 */
using System.Collections.Generic;
using Xamarin.Essentials;
using GalraVo.Controls;
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

#pragma warning disable RECS0110 // Warns when a $ format string does not contain any format items

namespace GalraVo.Views.Sliders.ModifyOrder
{
    public partial class CancelOrderView : ContentView
    {
        /// <summary>
        /// InitializeComponent builds the view's XAML content, which is also what sets up the
        /// template's parent list and view reference.
        /// </summary>
        public CancelOrderView()
        {
            InitializeComponent();
        }

        private sealed partial class OrderRowTemplate
        {
            // The template's parents, nearest first, and the view (set by InitializeComponent).
            internal object[] parentValues;
            internal CancelOrderView root;

            /// <summary>
            /// Each call builds a fresh cell with its own name scope, so the name "layoutButton" is
            /// registered once per row and rows never collide.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();
                var nameScope = new NameScope();
                NameScope.SetNameScope(cell, nameScope);

                var grid = new Grid
                {
                    ColumnSpacing = 0,
                    HeightRequest = 40,
                    RowSpacing = 0
                };
                // Star widths 3, 6, 2.3, 3.7 and 7 sum to 22, so a 220-unit-wide row gives columns
                // of 30, 60, 23, 37 and 70 units.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.3, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.7, GridUnitType.Star) });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
                // Row 0 is 39 units high for content and row 1 is 1 unit for the bottom line,
                // which together match the grid's HeightRequest of 40.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(39) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                // Order ID
                var idLayout = CreateColumnLayout(0);
                var idLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindResource("ColorPriceDown"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                idLabel.SetBinding(Label.TextProperty, new Binding("TranID"));
                idLayout.Children.Add(idLabel);
                // Each column stacks its label followed by a separator, so the separator sits
                // after the content at the column's right side.
                idLayout.Children.Add(CreateSeparator());
                grid.Children.Add(idLayout);

                // Symbol
                var symbolLayout = CreateColumnLayout(1);
                var symbolLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindResource("ColorPriceDown"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                symbolLabel.SetBinding(Label.TextProperty, new Binding("Symbol"));
                symbolLayout.Children.Add(symbolLabel);
                symbolLayout.Children.Add(CreateSeparator());
                grid.Children.Add(symbolLayout);

                // Quantity
                var quantityLayout = CreateColumnLayout(2);
                var quantityLabel = new Label
                {
                    Margin = new Thickness(0, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                // Quantity goes through the StringToMoney converter with no parameter, while the
                // price below passes "2" as the converter parameter.
                quantityLabel.SetBinding(Label.TextProperty, new Binding("Quantity", converter: (IValueConverter)FindResource("StringToMoney")));
                quantityLabel.TextColor = (Color)FindResource("ColorPriceDown");
                quantityLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                quantityLayout.Children.Add(quantityLabel);
                quantityLayout.Children.Add(CreateSeparator());
                grid.Children.Add(quantityLayout);

                // Price
                var layoutButton = CreateColumnLayout(3);
                ((INameScope)nameScope).RegisterName("layoutButton", layoutButton);
                // StyleId falls back to the registered name only when nothing set it earlier, so
                // an existing value is kept.
                if (layoutButton.StyleId == null)
                {
                    layoutButton.StyleId = "layoutButton";
                }
                var priceLabel = new Label
                {
                    Margin = new Thickness(0, 0, 5, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };
                priceLabel.SetBinding(Label.TextProperty, new Binding("Price", converter: (IValueConverter)FindResource("StringToMoney"), converterParameter: "2"));
                priceLabel.TextColor = (Color)FindResource("ColorPriceDown");
                priceLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                layoutButton.Children.Add(priceLabel);
                layoutButton.Children.Add(CreateSeparator());
                grid.Children.Add(layoutButton);

                // Note
                var noteLayout = CreateColumnLayout(4);
                var noteLabel = new Label
                {
                    FontSize = (double)FindResource("FontSizeSmall"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    HorizontalTextAlignment = TextAlignment.Center
                };
                noteLabel.SetBinding(Label.TextProperty, new Binding("Note"));
                noteLabel.TextColor = (Color)FindResource("ColorPriceUp");
                noteLabel.VerticalOptions = LayoutOptions.CenterAndExpand;

                // The trigger compares Note with the translated text for key "1179". While they
                // match, the note is drawn in ColorPriceDown and underlined. Once Note changes to
                // anything else, the setters are undone and the ColorPriceUp color set above
                // returns.
                var errorTrigger = new DataTrigger(typeof(Label))
                {
                    Binding = new Binding("Note"),
                    Value = new TranslateExtension { Text = "1179" }.ProvideValue(null)
                };
                errorTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextColorProperty,
                    Value = FindResource("ColorPriceDown")
                });
                errorTrigger.Setters.Add(new Setter
                {
                    Property = Label.TextDecorationsProperty,
                    Value = TextDecorations.Underline
                });
                noteLabel.Triggers.Add(errorTrigger);

                var noteTap = new TapGestureRecognizer();
                // The "Page" source is looked up once, when the row is built. The command comes
                // from that page's binding context, while the parameter "." passes the row's own
                // data item.
                noteTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ShowErrorCancelCommand", source: FindByName("Page")));
                noteTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                noteLabel.GestureRecognizers.Add(noteTap);

                noteLayout.Children.Add(noteLabel);
                grid.Children.Add(noteLayout);

                // Bottom line
                var bottomLine = new BoxView
                {
                    Margin = new Thickness(0),
                    BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                    HeightRequest = 0.5,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                // The bottom line sits in the 1-unit row and spans all five columns, drawing a
                // single rule under the whole row.
                Grid.SetRow(bottomLine, 1);
                Grid.SetColumn(bottomLine, 0);
                Grid.SetColumnSpan(bottomLine, 5);
                grid.Children.Add(bottomLine);

                // Assigning the grid last means the cell receives a fully built tree.
                cell.View = grid;
                return cell;
            }

            /// <summary>
            /// Returns a horizontal stack with zero spacing, placed in row 0 of the given column
            /// and filling that cell. The caller still has to add it to the grid.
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
            /// A new separator is made for every column because a view can belong to only one
            /// parent. It is 0.5 units wide, spans the full height and aligns to the end.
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
            /// Looks in each parent, nearest first, and returns the first hit, so a nearer
            /// dictionary shadows the same key further out or in the application. For example, if a
            /// parent's Resources and the application both define "ColorPriceDown", the parent's
            /// value wins. If no parent and no application dictionary has the key, a
            /// KeyNotFoundException is thrown.
            /// </summary>
            private object FindResource(string key)
            {
                foreach (var value in parentValues)
                {
                    // A parent that is itself a ResourceDictionary is searched directly, while a
                    // VisualElement is searched through its Resources property.
                    if (value is ResourceDictionary dictionary && dictionary.TryGetValue(key, out var dictionaryResource))
                        return dictionaryResource;
                    if (value is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var elementResource))
                        return elementResource;
                }

                // The application dictionary is the last fallback, checked only after every parent
                // has been tried.
                if (Application.Current != null && Application.Current.Resources != null
                    && Application.Current.Resources.TryGetValue(key, out var appResource))
                    return appResource;

                throw new KeyNotFoundException($"StaticResource not found for key {key}");
            }

            /// <summary>
            /// Returns the first non-null match from the nearest parent that carries a name scope.
            /// If nothing matches it returns null rather than throwing as FindResource does.
            /// </summary>
            private object FindByName(string name)
            {
                foreach (var value in parentValues)
                {
                    if (value is BindableObject bindable)
                    {
                        // Parents without a name scope yield null here and are skipped through the
                        // null-conditional call.
                        var scope = NameScope.GetNameScope(bindable);
                        var found = scope?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }
        }
    }
}
