/*
 * Builds, in code, the row template for the watchlist popup list: each row is a cell whose view is
 * an absolute layout holding a fixed-width grid of market-data columns, with a tappable stock-code
 * box on top of it. Every label and span is bound by property name to the row's binding context,
 * so the values and most text colors come from whatever item the list assigns to the cell. Colors
 * read directly from application resources are fixed when the row is built, except the two span
 * colors set with SetDynamicResource, which follow later resource changes. CreateBoundSpan
 * supplies the bound spans that PopupContent pairs inside single labels, one value above another.
 * Tapping the stock-code box runs the list's command with the row item and also raises a page
 * handler.
 */
using GalraVo.Controls;
using Xamarin.Forms;

namespace GalraVo.Views.Info
{
    public partial class WatchlistPage : ContentPage
    {
        /// <summary>
        /// Makes a span whose Text follows the property at the given path on the span's binding
        /// context. The mode defaults to BindingMode.Default, which leaves the choice to the
        /// property's own default; callers pass OneWay for most price and quantity spans.
        /// </summary>
        private static Span CreateBoundSpan(string path, BindingMode mode = BindingMode.Default)
        {
            Span span = new Span();
            // The path is resolved when a binding context reaches the span, which normally happens
            // when the list assigns an item to the cell. An unknown path leaves the text empty
            // rather than throwing.
            span.SetBinding(Span.TextProperty, new Binding(path, mode));
            return span;
        }

        /// <summary>
        /// Builds a fresh cell on each call, with new views and bindings, so every row gets its own
        /// element tree. The only gesture recognizer in the cell sits on the stock-code overlay,
        /// not on the grid.
        /// </summary>
        private CustomViewCell PopupContent()
        {
            // The grid has 17 fixed-width columns, with indices 0 to 16, and two rows. IsEnabled
            // is false, so the grid and its labels are display only. ColumnSpacing 0.5 lets the
            // dark gray background show as thin vertical lines between the colored stacks.
            Grid content = new Grid()
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["ColorFENNEVODarkGray"],
                RowSpacing = 0,
                ColumnSpacing = 0.5,
                VerticalOptions = LayoutOptions.FillAndExpand,
                IsEnabled = false,
                HeightRequest = 40,
                RowDefinitions =
                {
                    new RowDefinition
                    {
                        // Row 0 uses "*" and takes all height not claimed by row 1. Row 1 is an
                        // absolute 0.1 units high and holds only the separator. At a grid height
                        // of 43, row 0 gets 42.9.
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("*")
                    },
                    new RowDefinition
                    {
                        Height = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("0.1")
                    }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        // The widths are absolute units, not proportions. The 17 columns add up to
                        // 1045, plus 16 gaps of 0.5, so the grid needs 1053 units of width to show
                        // every column. Changing a width shifts every column to its right.
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("55")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("55")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("55")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("70")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("50")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("80")
                    },
                    new ColumnDefinition
                    {
                        Width = (GridLength)new GridLengthTypeConverter().ConvertFromInvariantString("60")
                    }
                }
            };
            // With WidthProportional, only the width of 1 is read as a fraction, meaning the full
            // width of the absolute layout. X, Y and the height of 43 stay absolute, so in a
            // 400-wide layout the grid sits at 0,0 and is 400 by 43.
            AbsoluteLayout.SetLayoutBounds(content, new Rectangle(0, 0, 1, 43));
            AbsoluteLayout.SetLayoutFlags(content, AbsoluteLayoutFlags.WidthProportional);

            // Column 0 shows the stock code centered in its stack. The overlay added later also
            // displays StockCode and can sit above this column.
            Label label = new Label()
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand
            };
            label.SetBinding(Label.TextProperty, "StockCode");
            StackLayout stack = new StackLayout
            {
                Children = { label }
            };
            // Grid.Children.Add takes the column index first, then the row, so this places the
            // stack in column 0, row 0. Every later cell in row 0 follows the same order.
            content.Children.Add(stack, 0, 0);

            // Columns with a fixed background use the ColorWatchlistBg1 resource on their stack.
            // The buy columns instead put ColorWatchlistBg on the label itself, and the sell
            // columns set no background.
            StackLayout stack1 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            Label label1 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                TextColor = (Color)Application.Current.Resources["ColorRefPriceWatchlist"]
            };
            // The reference price color is a fixed resource read once here, unlike the bound
            // colors in most other columns.
            label1.SetBinding(Label.TextProperty, "RefPriceValueStr");
            stack1.Children.Add(label1);
            content.Children.Add(stack1, 1, 0);

            StackLayout stack2 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            // The ceiling and floor colors use SetDynamicResource instead of a one-time resource
            // lookup. If ColorCeilPrice or ColorFloorPrice is replaced in the resources later,
            // these spans pick up the new color without rebuilding the row.
            Span ceilingSpan = CreateBoundSpan("CeilingPriceValueStr", BindingMode.OneWay);
            ceilingSpan.SetDynamicResource(Span.TextColorProperty, "ColorCeilPrice");
            Span floorSpan = CreateBoundSpan("FloorPriceValueStr", BindingMode.OneWay);
            floorSpan.SetDynamicResource(Span.TextColorProperty, "ColorFloorPrice");
            // Two-value columns follow this pattern: one label whose formatted text is value,
            // newline span, value. MaxLines 2 keeps it to the two stacked lines, and because both
            // values share one label, they share its alignment.
            Label label3 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        ceilingSpan,
                        new Span
                        {
                            Text = "\n"
                        },
                        floorSpan
                    }
                }
            };
            stack2.Children.Add(label3);
            content.Children.Add(stack2, 2, 0);

            StackLayout stack3 = new StackLayout();

            // Buy levels fill columns 3, 4 and 5 in the order 3, 2, 1, and sell levels fill
            // columns 8, 9 and 10 in the order 1, 2, 3. Both level 1 columns therefore sit beside
            // the match and change columns 6 and 7.
            Label label4 = new Label
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg"],
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("BuyPrice3ValueStrWatchlist", BindingMode.OneWay),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("BuyQty3ValueStrWatchlist", BindingMode.OneWay)
                    }
                }
            };
            // The handler is attached before the color binding below, so it also sees the
            // TextColor changes that binding causes. It receives every property change on the
            // label, not only text or color.
            label4.PropertyChanged += WatchList_OnPropertyChanged;
            // One bound color applies to both spans, price and quantity alike, because the spans
            // here set no color of their own. Each buy and sell level binds its own color
            // property, for example BuyColor2 for column 4.
            label4.SetBinding(Label.TextColorProperty, "BuyColor3");
            stack3.Children.Add(label4);
            content.Children.Add(stack3, 3, 0);

            StackLayout stack4 = new StackLayout();

            Label label5 = new Label
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg"],
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("BuyPrice2ValueStrWatchlist", BindingMode.OneWay),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("BuyQty2ValueStrWatchlist", BindingMode.OneWay)
                    }
                }
            };
            label5.PropertyChanged += WatchList_OnPropertyChanged;
            label5.SetBinding(Label.TextColorProperty, "BuyColor2");
            stack4.Children.Add(label5);
            content.Children.Add(stack4, 4, 0);

            StackLayout stack5 = new StackLayout();

            Label label6 = new Label
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg"],
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("BuyPrice1ValueStrWatchlist", BindingMode.OneWay),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("BuyQty1ValueStrWatchlist", BindingMode.OneWay)
                    }
                }
            };
            label6.PropertyChanged += WatchList_OnPropertyChanged;
            label6.SetBinding(Label.TextColorProperty, "BuyColor1");
            stack5.Children.Add(label6);
            content.Children.Add(stack5, 5, 0);

            StackLayout stack6 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            // Column 6 shows the match price above the match quantity. These spans use the default
            // binding mode, unlike the OneWay spans in the buy and sell columns.
            Label label7 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("MatchPriceValueStrWatchlist"),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("MatchQtyValueStr")
                    }
                }
            };
            // The match, change, and later summary columns subscribe to
            // WatchListBGGrayLight_OnPropertyChanged. The buy and sell level labels use
            // WatchList_OnPropertyChanged instead.
            label7.PropertyChanged += WatchListBGGrayLight_OnPropertyChanged;
            // Columns 6 and 7 both bind TextColor to ChangeColor, so match price, match quantity,
            // change and change percent always share one color.
            label7.SetBinding(Label.TextColorProperty, "ChangeColor");
            stack6.Children.Add(label7);
            content.Children.Add(stack6, 6, 0);

            StackLayout stack7 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            // Column 7 shows ChangePriceWatchlist above ChangePctPrice.
            Label label8 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("ChangePriceWatchlist"),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("ChangePctPrice")
                    }
                }
            };
            label8.PropertyChanged += WatchListBGGrayLight_OnPropertyChanged;
            label8.SetBinding(Label.TextColorProperty, "ChangeColor");
            stack7.Children.Add(label8);
            content.Children.Add(stack7, 7, 0);

            StackLayout stack8 = new StackLayout();

            // The sell level labels, like the buy ones, get their color from the item. Here
            // neither the stack nor the label sets a background, so the dark gray grid background
            // shows through.
            Label label9 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("SellPrice1ValueStrWatchlist", BindingMode.OneWay),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("SellQty1ValueStrWatchlist", BindingMode.OneWay)
                    }
                }
            };
            label9.PropertyChanged += WatchList_OnPropertyChanged;
            label9.SetBinding(Label.TextColorProperty, "SellColor1");
            stack8.Children.Add(label9);
            content.Children.Add(stack8, 8, 0);

            StackLayout stack9 = new StackLayout();

            Label label10 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("SellPrice2ValueStrWatchlist", BindingMode.OneWay),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("SellQty2ValueStrWatchlist", BindingMode.OneWay)
                    }
                }
            };
            label10.PropertyChanged += WatchList_OnPropertyChanged;
            label10.SetBinding(Label.TextColorProperty, "SellColor2");
            stack9.Children.Add(label10);
            content.Children.Add(stack9, 9, 0);

            StackLayout stack10 = new StackLayout();

            Label label11 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("SellPrice3ValueStrWatchlist", BindingMode.OneWay),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("SellQty3ValueStrWatchlist", BindingMode.OneWay)
                    }
                }
            };
            label11.PropertyChanged += WatchList_OnPropertyChanged;
            label11.SetBinding(Label.TextColorProperty, "SellColor3");
            stack10.Children.Add(label11);
            content.Children.Add(stack10, 10, 0);

            StackLayout stack11 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            // Column 11 holds a single line for total quantity, so MaxLines and FormattedText are
            // not used.
            Label label12 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End")
            };
            label12.PropertyChanged += WatchListBGGrayLight_OnPropertyChanged;
            label12.SetBinding(Label.TextProperty, "TotalQuantityValueStrWatchlist");
            stack11.Children.Add(label12);
            content.Children.Add(stack11, 11, 0);

            StackLayout stack12 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            Label label13 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End")
            };
            label13.PropertyChanged += WatchListBGGrayLight_OnPropertyChanged;
            // The open price binds both its text and its color, whereas total quantity, open
            // interest and maturity keep the label's default text color.
            label13.SetBinding(Label.TextProperty, "OpenPriceValueStrWatchlist");
            label13.SetBinding(Label.TextColorProperty, "OpenColor");
            stack12.Children.Add(label13);
            content.Children.Add(stack12, 12, 0);

            StackLayout stack13 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            // Highest and lowest each bind their own span color, so the two lines in column 13 can
            // differ in color. This differs from the buy, sell and change columns, where one color
            // is set on the whole label.
            Span highestSpan = CreateBoundSpan("HighestPriceValueStrWatchlist", BindingMode.OneWay);
            highestSpan.SetBinding(Span.TextColorProperty, "HighestColor");
            Span lowestSpan = CreateBoundSpan("LowestPriceValueStrWatchlist", BindingMode.OneWay);
            lowestSpan.SetBinding(Span.TextColorProperty, "LowestColor");
            Label label14 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        highestSpan,
                        new Span
                        {
                            Text = "\n"
                        },
                        lowestSpan
                    }
                }
            };
            label14.PropertyChanged += WatchListBGGrayLight_OnPropertyChanged;
            stack13.Children.Add(label14);
            content.Children.Add(stack13, 13, 0);

            StackLayout stack14 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            // Column 14 shows open interest from OpenInterestValueStrWatchlist.
            Label label16 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End")
            };
            label16.PropertyChanged += WatchListBGGrayLight_OnPropertyChanged;
            label16.SetBinding(Label.TextProperty, "OpenInterestValueStrWatchlist");
            stack14.Children.Add(label16);
            content.Children.Add(stack14, 14, 0);

            StackLayout stack15 = new StackLayout
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            Label label17 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End")
            };
            label17.PropertyChanged += WatchListBGGrayLight_OnPropertyChanged;
            // Column 15 displays MaturityDate through the binding's default string conversion,
            // with no format given here.
            label17.SetBinding(Label.TextProperty, "MaturityDate");
            stack15.Children.Add(label17);
            content.Children.Add(stack15, 15, 0);

            // The right padding of 8 on the last column keeps the right-aligned foreign buy and
            // sell values off the grid's right edge.
            StackLayout stack16 = new StackLayout
            {
                Padding = new Thickness(0.0, 0.0, 8.0, 0.0),
                BackgroundColor = (Color)Application.Current.Resources["ColorWatchlistBg1"]
            };

            Label label18 = new Label
            {
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("End"),
                MaxLines = 2,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        CreateBoundSpan("ForeignBuyValueStr", BindingMode.OneWay),
                        new Span
                        {
                            Text = "\n"
                        },
                        CreateBoundSpan("ForeignSellValueStr", BindingMode.OneWay)
                    }
                }
            };
            label18.PropertyChanged += WatchListBGGrayLight_OnPropertyChanged;
            stack16.Children.Add(label18);
            content.Children.Add(stack16, 16, 0);

            // The separator fills grid row 1, the 0.1-high row, to draw a thin line under the
            // values.
            BoxView separator = new BoxView()
            {
                BackgroundColor = (Color)Application.Current.Resources["ColorFENNEVODarkGray"],
                CornerRadius = (CornerRadius)new CornerRadiusTypeConverter().ConvertFromInvariantString("0")
            };

            // The arguments are left 0, right 15, top 1, bottom 2, with right and bottom
            // exclusive. The separator therefore spans columns 0 to 14 of row 1.
            content.Children.Add(separator, 0, 15, 1, 2);

            // On a tap, the recognizer executes its bound command with the bound parameter and
            // also raises the Tapped event to SelectItemPopup_OnTapped.
            TapGestureRecognizer stockCodeTap = new TapGestureRecognizer();
            // The command is taken from ContentListView's binding context, not the row's, so every
            // row runs the same page-level StockItemCommand. This binding is set up for the cell
            // built on this call.
            stockCodeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.StockItemCommand", source: ContentListView));
            // The path "." binds the command parameter to the row's whole binding context, so the
            // command receives the tapped item itself.
            stockCodeTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            stockCodeTap.Tapped += SelectItemPopup_OnTapped;

            Label stockCodeLabel = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center"),
                VerticalTextAlignment = (TextAlignment)new TextAlignmentConverter().ConvertFromInvariantString("Center")
            };
            stockCodeLabel.SetBinding(Label.TextProperty, "StockCode");
            stockCodeLabel.SetBinding(Label.TextColorProperty, "ChangeColor1");

            // The overlay asks for 78 by 43. Its height matches the grid's layout height, and its
            // width is just under column 0's 80.
            StackLayout stockCodeLayout = new StackLayout
            {
                HeightRequest = 43,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 78,
                GestureRecognizers = { stockCodeTap },
                Children = { stockCodeLabel }
            };
            // The item supplies the overlay's position and size through StockCodeLayoutBounds. The
            // overlay sets no layout flags, so those bounds are read as absolute units.
            stockCodeLayout.SetBinding(AbsoluteLayout.LayoutBoundsProperty, "StockCodeLayoutBounds");
            // The overlay background follows ChangeColor, the same property used for the match and
            // change text colors. Its text color comes from a separate property, ChangeColor1.
            stockCodeLayout.SetBinding(VisualElement.BackgroundColorProperty, "ChangeColor");

            // The absolute layout is the cell's root. Its dark gray background matches the grid's
            // and shows in any area the grid and overlay do not cover.
            AbsoluteLayout result = new AbsoluteLayout
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0),
                BackgroundColor = (Color)Application.Current.Resources["ColorFENNEVODarkGray"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The grid is added before the overlay because later children of an absolute layout
            // are drawn on top. Swapping these two lines would put the grid above the stock-code
            // box wherever they overlap.
            result.Children.Add(content);
            result.Children.Add(stockCodeLayout);

            // HighlightSelection is set to false on this custom cell type. The cell holds the
            // absolute layout as its only view.
            CustomViewCell viewCell = new CustomViewCell { View = result, HighlightSelection = false };
            return viewCell;
        }
    }
}
