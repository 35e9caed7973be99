/*
 * Builds a list header in code as a three-column grid with three fixed-height rows: a thin top
 * line, a 35-unit row of three light-gray cells each holding a centred translated label, and a
 * half-unit bottom line. LoadDataTemplate creates and returns a new grid on every call, so each
 * header that uses the template gets its own views. Colours are read from the application's
 * resource dictionary through GetColor, and label texts come from TranslateExtension through
 * Translate. Both helpers are static and need Application.Current and its resources to be set up
 * before the template is loaded.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using GalraVo.ViewModels;
using GalraVo.Helpers;

namespace GalraVo.Views.AccountManagement
{
    public partial class PositionsView : ContentView
    {
        private sealed partial class AvailableHeaderTemplate
        {
            // The template's parents, nearest first, and the view (set by InitializeComponent).
            internal object[] parentValues;
            internal PositionsView root;

            /// <summary>
            /// Returns the grid as object, so callers cast it themselves. Each child gets its row
            /// and column set before it is added to the grid.
            /// </summary>
            internal object LoadDataTemplate()
            {
                var grid = new Grid
                {
                    ColumnSpacing = 0d,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    RowSpacing = 0d,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Star columns split the width equally: a 300-unit-wide header gives three columns
                // of 100 each.
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
                // Row heights are absolute units: 1 for the top line, 35 for the labels and 0.5
                // for the bottom line, 36.5 in total.
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(35) });
                grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(.5) });

                var leftHeader = new StackLayout
                {
                    BackgroundColor = GetColor("ColorFENNEVOHeaderLightGray"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Row 1, column 0 is the left header cell.
                Grid.SetRow(leftHeader, 1);
                Grid.SetColumn(leftHeader, 0);
                leftHeader.Children.Add(new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = Translate("1089"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
                leftHeader.Children.Add(new BoxView
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                });
                grid.Children.Add(leftHeader);

                // Spans all three columns of the 1-unit row 0 and is pinned to its top with
                // LayoutOptions.Start.
                var topLine = new BoxView
                {
                    BackgroundColor = GetColor("ColorFENNEVOLightGray"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.Start,
                    WidthRequest = 0.5
                };
                Grid.SetRow(topLine, 0);
                Grid.SetColumn(topLine, 0);
                Grid.SetColumnSpan(topLine, 3);
                grid.Children.Add(topLine);

                var middleHeader = new StackLayout
                {
                    BackgroundColor = GetColor("ColorFENNEVOHeaderLightGray"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Row 1, column 1 is the middle cell; its label takes the ColorPriceUp resource,
                // while the left label keeps the default text colour.
                Grid.SetRow(middleHeader, 1);
                Grid.SetColumn(middleHeader, 1);
                middleHeader.Children.Add(new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = Translate("1121"),
                    TextColor = GetColor("ColorPriceUp"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
                middleHeader.Children.Add(new BoxView
                {
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand
                });
                grid.Children.Add(middleHeader);

                var rightHeader = new StackLayout
                {
                    BackgroundColor = GetColor("ColorFENNEVOHeaderLightGray"),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0d,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                // Row 1, column 2 is the right cell. Unlike the other two cells, it gets no
                // trailing BoxView after its label.
                Grid.SetRow(rightHeader, 1);
                Grid.SetColumn(rightHeader, 2);
                rightHeader.Children.Add(new Label
                {
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Text = Translate("1122"),
                    TextColor = GetColor("ColorPriceDown"),
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
                grid.Children.Add(rightHeader);

                // Fills the 0.5-unit row 2 across all three columns, below the label row.
                var bottomLine = new BoxView
                {
                    Margin = new Thickness(0d),
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetRow(bottomLine, 2);
                Grid.SetColumn(bottomLine, 0);
                Grid.SetColumnSpan(bottomLine, 3);
                grid.Children.Add(bottomLine);

                return grid;
            }

            /// <summary>
            /// The indexer throws if the key is missing, and the cast throws if the stored resource
            /// is not a Color. Either way, the exception ends LoadDataTemplate before the grid is
            /// returned.
            /// </summary>
            private static Color GetColor(string key)
            {
                return (Color)Application.Current.Resources[key];
            }

            private static string Translate(string key)
            {
                // The cast to IMarkupExtension selects its ProvideValue, which returns object.
                // Null is passed as the service provider, so this works only as long as
                // TranslateExtension needs nothing from one. The result is then cast to string.
                return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
            }
        }
    }
}
