/*
 * Builds, in code, a two-by-two grid of tappable order-book depth cells for levels 2 and 3, with
 * buy cells in the left column and sell cells in the right. LoadDataTemplate sets shared styles
 * and then calls CreateLevelCell once per cell. Each cell binds its tap command and its price and
 * quantity labels to paths on the inherited binding context. Taps and label property changes go to
 * handlers on the owning PlaceOrderView held in root. Colours and the regular font come through
 * FindResource, so root must be set before LoadDataTemplate runs.
 */
using System;
using Xamarin.Forms;

namespace GalraVo.Views.Order
{
    public partial class PlaceOrderView : ContentView
    {
        private sealed partial class DepthLevelsTemplate
        {
            /// <summary>
            /// Owning view, whose resources and event handlers every cell uses.
            /// </summary>
            internal PlaceOrderView root;

            internal object LoadDataTemplate()
            {
                var resources = new ResourceDictionary();
                // These styles have no key, so they apply to every StackLayout and Label in the
                // grid. Each cell is laid out horizontally with 15/6 padding, and labels default
                // to 16 points; values set directly on a label, such as FontSize 9 on the level
                // badge, override the style.
                resources.Add(new Style(typeof(StackLayout))
                {
                    Setters =
                    {
                        new Setter { Property = StackLayout.OrientationProperty, Value = StackOrientation.Horizontal },
                        new Setter { Property = Xamarin.Forms.Layout.PaddingProperty, Value = new Thickness(15, 6) },
                        new Setter { Property = StackLayout.SpacingProperty, Value = 10d }
                    }
                });
                resources.Add(new Style(typeof(Label))
                {
                    Setters =
                    {
                        new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand },
                        new Setter { Property = Label.FontSizeProperty, Value = 16d },
                        new Setter { Property = Label.FontFamilyProperty, Value = FindResource("FontFamilyRegular") }
                    }
                });

                // Two equal-width star columns and two fixed rows, each 40 units high.
                var grid = new Grid
                {
                    Resources = resources,
                    Margin = new Thickness(0),
                    Padding = new Thickness(8, 0, 8, 0),
                    ColumnSpacing = 2,
                    RowSpacing = 1,
                    ColumnDefinitions = { new ColumnDefinition(), new ColumnDefinition() },
                    RowDefinitions = { new RowDefinition { Height = 40 }, new RowDefinition { Height = 40 } }
                };

                var buyBackground = Color.FromHex("#EDF7EC");
                var sellBackground = Color.FromHex("#FCE8E9");

                // Row 0 shows level 2 and row 1 shows level 3; column 0 is buy and column 1 is
                // sell. The level string is used both as the badge text and as the command
                // parameter.
                grid.Children.Add(CreateLevelCell(0, 0, buyBackground, "BuyCommand", "2", root.BuyItem_Tapped,
                    "ColorFENNEVOGreen", "StockObject.BuyPrice2ValueStr", "StockObject.BuyQty2ValueStr"));
                grid.Children.Add(CreateLevelCell(0, 1, sellBackground, "SellCommand", "2", root.SellItem_Tapped,
                    "ColorFENNEVORed", "StockObject.SellPrice2ValueStr", "StockObject.SellQty2ValueStr"));
                grid.Children.Add(CreateLevelCell(1, 0, buyBackground, "BuyCommand", "3", root.BuyItem_Tapped,
                    "ColorFENNEVOGreen", "StockObject.BuyPrice3ValueStr", "StockObject.BuyQty3ValueStr"));
                grid.Children.Add(CreateLevelCell(1, 1, sellBackground, "SellCommand", "3", root.SellItem_Tapped,
                    "ColorFENNEVORed", "StockObject.SellPrice3ValueStr", "StockObject.SellQty3ValueStr"));

                return grid;
            }

            private StackLayout CreateLevelCell(int row, int column, Color background, string commandPath, string level,
                EventHandler tapped, string colorKey, string pricePath, string quantityPath)
            {
                var cell = new StackLayout { BackgroundColor = background };
                Grid.SetRow(cell, row);
                Grid.SetColumn(cell, column);

                // The parameter tells the bound command which level was tapped, for example "3"
                // for the lower row; the Tapped handler also fires.
                var tap = new TapGestureRecognizer { CommandParameter = level };
                // The path, for example "BuyCommand", resolves against the BindingContext the cell
                // inherits from the template.
                tap.SetBinding(TapGestureRecognizer.CommandProperty, commandPath);
                tap.Tapped += tapped;
                cell.GestureRecognizers.Add(tap);

                var accent = (Color)FindResource(colorKey);

                var levelLabel = new Label
                {
                    BackgroundColor = accent,
                    FontSize = 9,
                    HorizontalTextAlignment = TextAlignment.Center,
                    Text = level,
                    TextColor = Color.White,
                    VerticalTextAlignment = TextAlignment.Center,
                    WidthRequest = 13
                };
                // The badge sits in its own ContentView, which is centred vertically in the cell.
                cell.Children.Add(new ContentView
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Content = levelLabel
                });

                // StartAndExpand takes the spare width, which pushes the quantity label to the
                // cell's right edge.
                var priceLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
                // The handler is attached before the binding, so it also sees the Text value the
                // binding sets.
                priceLabel.PropertyChanged += root.WatchList_OnPropertyChanged;
                priceLabel.SetBinding(Label.TextProperty, pricePath);
                priceLabel.TextColor = accent;
                cell.Children.Add(priceLabel);

                var quantityLabel = new Label { HorizontalOptions = LayoutOptions.End };
                quantityLabel.PropertyChanged += root.WatchList_OnPropertyChanged;
                quantityLabel.SetBinding(Label.TextProperty, quantityPath);
                quantityLabel.TextColor = accent;
                quantityLabel.VerticalOptions = LayoutOptions.CenterAndExpand;
                cell.Children.Add(quantityLabel);

                return cell;
            }

            private object FindResource(string key)
            {
                // Looks in the owning view's resources first and then in the application's;
                // returns null when the key is found in neither.
                if (root != null && root.Resources != null && root.Resources.TryGetValue(key, out var value))
                    return value;
                if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                    return value;
                return null;
            }
        }
    }
}
