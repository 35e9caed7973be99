/*
 * Builds the list cell for one watch-list row: a grid with four labels bound to properties of the
 * row's item and a thin divider line underneath. A style added to the grid's resources sets the
 * shared look of those labels. The match price, change and quantity labels also report property
 * changes to WatchList_OnPropertyChanged. Resources are looked up on the page first and then on
 * the application.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using System.Reactive.Disposables;
using System.Timers;
using Timer = System.Timers.Timer;
using GalraVo.Helpers;

namespace GalraVo.Views.Info
{
    public partial class OverviewPage : ContentPage
    {
        private ViewCell CreateWatchListItemCell()
        {
            // This style has no key, so adding it to the grid's Resources makes it the implicit
            // style for every Label in the grid. A value set directly on a label still wins over
            // it, as the stock code label's HorizontalOptions does.
            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("FontFamilyRegular") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 16d });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalOptionsProperty, Value = LayoutOptions.End });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalOptionsProperty, Value = LayoutOptions.CenterAndExpand });
            labelStyle.Setters.Add(new Setter { Property = Label.VerticalTextAlignmentProperty, Value = TextAlignment.Center });
            labelStyle.Setters.Add(new Setter { Property = Label.MarginProperty, Value = new Thickness(0) });

            // Row 0 holds the labels and row 1 is the 0.5-unit divider. The column stars are 1.2,
            // 1, 0.8 and 1, which add up to 4. On a 400-wide cell, 26 goes to padding and 30 to
            // column spacing, leaving 344. That gives widths of 103.2, 86, 68.8 and 86.
            var grid = new Grid
            {
                Resources = new ResourceDictionary { labelStyle },
                Padding = new Thickness(13, 0, 13, 0),
                ColumnSpacing = 10,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand,
                RowDefinitions =
                {
                    new RowDefinition(),
                    new RowDefinition { Height = new GridLength(0.5) }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(1.2, GridUnitType.Star) },
                    new ColumnDefinition(),
                    new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) },
                    new ColumnDefinition()
                }
            };

            // No column is set, so this label sits in column 0, row 0.
            var stockCodeLabel = new Label { HorizontalOptions = LayoutOptions.StartAndExpand };
            stockCodeLabel.SetBinding(Label.TextProperty, "StockCode");
            stockCodeLabel.SetBinding(Label.TextColorProperty, "ChangeColorOverview");
            grid.Children.Add(stockCodeLabel);

            var matchPriceLabel = new Label();
            Grid.SetColumn(matchPriceLabel, 1);
            // The handler is attached before the bindings are set, so it also sees the changes
            // they make once a BindingContext arrives.
            matchPriceLabel.PropertyChanged += WatchList_OnPropertyChanged;
            matchPriceLabel.SetBinding(Label.TextProperty, "MatchPrice");
            matchPriceLabel.SetBinding(Label.TextColorProperty, "ChangeColorOverview");
            grid.Children.Add(matchPriceLabel);

            var changePriceLabel = new Label();
            Grid.SetColumn(changePriceLabel, 2);
            changePriceLabel.PropertyChanged += WatchList_OnPropertyChanged;
            changePriceLabel.SetBinding(Label.TextProperty, "ChangePrice");
            changePriceLabel.SetBinding(Label.TextColorProperty, "ChangeColorOverview");
            grid.Children.Add(changePriceLabel);

            var totalQuantityLabel = new Label();
            Grid.SetColumn(totalQuantityLabel, 3);
            totalQuantityLabel.PropertyChanged += WatchList_OnPropertyChanged;
            // FindResource returns object, so the cast throws if the StringToMoney resource is not
            // an IValueConverter.
            totalQuantityLabel.SetBinding(Label.TextProperty, new Binding("TotalQuantity", converter: (IValueConverter)FindResource("StringToMoney")));
            // This column's colour is fixed rather than bound, unlike the other three.
            totalQuantityLabel.TextColor = Color.FromHex("#333333");
            grid.Children.Add(totalQuantityLabel);

            var divider = new BoxView
            {
                BackgroundColor = Color.FromHex("#CCCCCC"),
                CornerRadius = new CornerRadius(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Spanning all four columns in row 1 draws the line under the whole row.
            Grid.SetRow(divider, 1);
            Grid.SetColumnSpan(divider, 4);
            grid.Children.Add(divider);

            return new ViewCell { View = grid };
        }

        /// <summary>
        /// Checks the page's own Resources first, so a page-level key hides an application-level
        /// key with the same name.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources.TryGetValue(key, out var value))
                return value;
            // The dictionary indexer throws when the key is missing here too.
            return Application.Current.Resources[key];
        }
    }
}
