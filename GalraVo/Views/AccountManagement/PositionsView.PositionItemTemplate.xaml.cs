/*
 * Builds in code the row shown for each position: a ViewCell holding a three-column grid with the
 * symbol, a tappable buy quantity and a tappable sell quantity, plus a thin separator row beneath.
 * LoadDataTemplate needs parentValues to be filled before it runs, because FindReference and
 * FindResource walk that array to find the element named "list" and the color and converter
 * resources. Tapping a quantity runs a command on the list's binding context and passes the row's
 * own item as the parameter. SymbolMargin picks the symbol's left indent for each platform.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.AccountManagement
{
    public partial class PositionsView : Xamarin.Forms.ContentView
    {
        private sealed partial class PositionItemTemplate
        {
            // The template's parents, nearest first, and the view (set by InitializeComponent).
            internal object[] parentValues;
            internal PositionsView root;

            /// <summary>
            /// Each call builds a new, separate cell. The item bindings (Symbol, MaxBuyQty,
            /// MaxSellQty and ".") resolve against whatever BindingContext the cell is given later.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var cell = new ViewCell();

                // HeightRequest 35 equals the two rows below added together: 34 for content plus 1
                // for the separator.
                var grid = new Grid
                {
                    Margin = new Thickness(0),
                    ColumnSpacing = 0,
                    HeightRequest = 35,
                    RowSpacing = 0
                };
                // Three equal star columns split the row width into thirds: symbol, buy, sell.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(34) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

                var symbolStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                var symbolLabel = new Label
                {
                    Margin = SymbolMargin(),
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                symbolLabel.SetBinding(Label.TextProperty, "Symbol");
                symbolStack.Children.Add(symbolLabel);
                // A trailing BoxView pinned to the end of the column. The buy column repeats it,
                // but the sell column, the last one, has none.
                symbolStack.Children.Add(new BoxView
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                });
                grid.Children.Add(symbolStack, 0, 0);

                var buyStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                var buyTap = new TapGestureRecognizer();
                // The command comes from the named list's BindingContext and not from the row's
                // own, so that one view model serves every row.
                buyTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ClosePositionVM.PlaceBuyOrderCommand", source: FindReference("list")));
                // The "." path binds the parameter to the row's item itself, so the command learns
                // which position was tapped.
                buyTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                buyStack.GestureRecognizers.Add(buyTap);
                // Casting to Color unboxes the found value. If FindResource returns null here, the
                // cast throws a NullReferenceException.
                var maxBuyLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindResource("ColorPriceUp"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The quantity text is formatted through the StringToMoney converter looked up
                // from resources.
                maxBuyLabel.SetBinding(Label.TextProperty,
                    new Binding("MaxBuyQty", BindingMode.TwoWay, (IValueConverter)FindResource("StringToMoney")));
                buyStack.Children.Add(maxBuyLabel);
                buyStack.Children.Add(new BoxView
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                });
                grid.Children.Add(buyStack, 1, 0);

                var sellStack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                var sellTap = new TapGestureRecognizer();
                sellTap.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.ClosePositionVM.PlaceSellOrderCommand", source: FindReference("list")));
                sellTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, ".");
                sellStack.GestureRecognizers.Add(sellTap);
                var maxSellLabel = new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    TextColor = (Color)FindResource("ColorPriceDown"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                maxSellLabel.SetBinding(Label.TextProperty,
                    new Binding("MaxSellQty", BindingMode.TwoWay, (IValueConverter)FindResource("StringToMoney")));
                sellStack.Children.Add(maxSellLabel);
                grid.Children.Add(sellStack, 2, 0);

                var separator = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start
                };
                // The column and row bounds are end-exclusive. So 0 to 3 spans all three columns,
                // and 1 to 2 places the separator in the one-unit-high second row only.
                grid.Children.Add(separator, 0, 3, 1, 2);

                cell.View = grid;
                return cell;
            }

            private static Thickness SymbolMargin()
            {
                // For example, Android gets a 15-unit left indent and iOS gets 18. Any other
                // platform gets an all-zero Thickness.
                switch (Device.RuntimePlatform)
                {
                    case Device.Android:
                        return new Thickness(15, 0, 0, 0);
                    case Device.iOS:
                        return new Thickness(18, 0, 0, 0);
                    default:
                        return default(Thickness);
                }
            }

            private object FindReference(string name)
            {
                // The search runs nearest parent first, so the closest name scope that knows the
                // name wins. It returns null if none does. A null parentValues makes this foreach
                // throw.
                foreach (var parent in parentValues)
                {
                    if (parent is BindableObject bindable)
                    {
                        // Parents that are not bindable, or that have no name scope, are skipped.
                        var found = NameScope.GetNameScope(bindable)?.FindByName(name);
                        if (found != null)
                            return found;
                    }
                }
                return null;
            }

            private object FindResource(string key)
            {
                foreach (var parent in parentValues)
                {
                    // A nearer parent's resource hides a same-keyed one further out, and any
                    // parent's resource hides the application's. Elements with no Resources
                    // dictionary are skipped.
                    if (parent is VisualElement element && element.Resources != null && element.Resources.TryGetValue(key, out var value))
                        return value;
                }
                // The application's resources are checked only after every parent misses. Null is
                // returned if the key is found nowhere.
                var application = Application.Current;
                if (application?.Resources != null && application.Resources.TryGetValue(key, out var appValue))
                    return appValue;
                return null;
            }
        }
    }
}
