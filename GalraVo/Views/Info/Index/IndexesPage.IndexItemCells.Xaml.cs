/*
 * Builds, in code, the row cells for two index lists on the page: each row shows an index code,
 * its value, a change figure, a volume figure and a tappable star icon, above a hairline
 * separator. CreateHsxIndexItemCell and CreateHnxIndexItemCell build the same tree and differ only
 * in the four inner column shares, the list view their commands are bound through, and the star
 * command name. Both look up fonts and colors through FindResource, which searches page resources
 * before application resources. Taps on a row or on its star run commands on the list view's
 * binding context and pass the row's item.
 */
using GalraVo.Helpers;
using FFImageLoading.Svg.Forms;
using Rg.Plugins.Popup.Services;
using System;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info.Index
{
    public partial class IndexesPage : ContentPage
    {
        /// <summary>
        /// The HSX twin of CreateHnxIndexItemCell, with the HSX header's column shares and the HSX
        /// star command (the row template of IndexesPage.xaml).
        /// </summary>
        private ViewCell CreateHsxIndexItemCell()
        {
            // Outer grid: column 0 holds the data row and column 1 the star, both in row 0, with
            // the separator in row 1. Padding adds 8 units on the left only.
            var container = new Grid
            {
                Padding = new Thickness(8, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            // Star shares split the width 5.1 : 0.4, so out of 5.5 shares the data row gets about
            // 92.7% and the star about 7.3%.
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.1, GridUnitType.Star) });
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            container.RowDefinitions.Add(new RowDefinition());
            // Row 0 has the default star height and takes the remaining height; row 1 is a fixed
            // 0.5-unit strip that holds the separator line.
            container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });

            // Inner grid for the data labels. It lands in outer column 0 and row 0 because no
            // attached Grid position is set on it.
            var rowGrid = new Grid
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            var rowTap = new TapGestureRecognizer();
            // The cell's own binding context is the row item, so the command is read from the list
            // view's binding context instead, through the BindingContext path on the given source.
            rowTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.IndexItemCommand", source: HSXListView));
            // Path "." binds the parameter to the row item itself, so the command receives the
            // whole item that was tapped.
            rowTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            rowGrid.GestureRecognizers.Add(rowTap);
            // Shares 1, 1.1, 1.4 and 1.6 add up to 5.1, giving the code, value, change and volume
            // columns about 19.6%, 21.6%, 27.5% and 31.4% of the data row.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.1, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.6, GridUnitType.Star) });

            // A Style with no key placed in a ResourceDictionary acts as an implicit style, so it
            // applies to every Label inside rowGrid: right-aligned, single line, vertically
            // centered, no margin.
            var labelStyle = new Style(typeof(Label));
            // Font size 16 is given only for iOS and Android. Other platforms get no explicit
            // entry from this OnPlatform.
            labelStyle.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = new OnPlatform<double>
                {
                    Platforms = { new On { Platform = new[] { Device.iOS, Device.Android }, Value = 16d } }
                }
            });
            // The font family is resolved once, when the cell is built, so a key that neither
            // dictionary holds leaves this setter's value null.
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("FontFamilyRegular") });
            labelStyle.Setters.Add(new Setter { Property = Label.MaxLinesProperty, Value = 1 });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End });
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            rowGrid.Resources = new ResourceDictionary { labelStyle };

            // Locally set values take precedence over the implicit style, so the code label is
            // left-aligned while every other label stays right-aligned. The TextColor cast unboxes
            // the resource, so the key must resolve to a Color.
            var codeLabel = new Label
            {
                TextColor = (Color)FindResource("ColorFENNEVOBlue"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            // No column is set, so the code label sits in column 0.
            codeLabel.SetBinding(Label.TextProperty, "IndexCodeChange");
            rowGrid.Children.Add(codeLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, "IndexValue");
            valueLabel.SetBinding(Label.TextColorProperty, "ChangeColor");
            // The value, change, percent and volume labels are subscribed to the page's
            // ListView_OnPropertyChanged handler, so every property change on them reaches it,
            // including text, color or visibility set by bindings. The code label is not
            // subscribed.
            valueLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(valueLabel);

            // The change and percent labels share column 2. Which one shows depends only on the
            // IsVisibleChange and IsVisibleChangePct bindings, and if both are true the two labels
            // overlap in the same cell.
            var changeLabel = new Label();
            Grid.SetColumn(changeLabel, 2);
            changeLabel.SetBinding(Label.TextProperty, "Change");
            changeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleChange", BindingMode.OneWay);
            changeLabel.SetBinding(Label.TextColorProperty, "ChangeColor");
            changeLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(changeLabel);

            var changePercentLabel = new Label();
            Grid.SetColumn(changePercentLabel, 2);
            changePercentLabel.SetBinding(Label.TextProperty, "ChangePercent");
            changePercentLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleChangePct", BindingMode.OneWay);
            changePercentLabel.SetBinding(Label.TextColorProperty, "ChangeColor");
            changePercentLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(changePercentLabel);

            // Column 3 uses the same arrangement: TotalQty and TotalValue overlap and show
            // according to IsVisibleQuantity and IsVisibleValue. Their color is a fixed resource
            // and is not bound to ChangeColor.
            var quantityLabel = new Label();
            Grid.SetColumn(quantityLabel, 3);
            quantityLabel.SetBinding(Label.TextProperty, "TotalQty");
            quantityLabel.TextColor = (Color)FindResource("ColorTextBlackGray");
            quantityLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleQuantity", BindingMode.OneWay);
            quantityLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(quantityLabel);

            var totalValueLabel = new Label();
            Grid.SetColumn(totalValueLabel, 3);
            totalValueLabel.SetBinding(Label.TextProperty, "TotalValue");
            totalValueLabel.TextColor = (Color)FindResource("ColorTextBlackGray");
            totalValueLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleValue", BindingMode.OneWay);
            totalValueLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(totalValueLabel);

            container.Children.Add(rowGrid);

            // A transparent, borderless frame with zero padding serves as the tap target for the
            // star. The image's 6-unit margin keeps the icon smaller than the area that receives
            // taps.
            var starFrame = new Frame
            {
                BorderColor = Color.Transparent,
                CornerRadius = 0f,
                HasShadow = false,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            // The star sits in outer column 1, outside rowGrid, so its taps go to the star
            // recognizer and not to the row recognizer attached to rowGrid.
            Grid.SetColumn(starFrame, 1);
            Grid.SetRow(starFrame, 0);
            var starTap = new TapGestureRecognizer();
            // Uses the same list-view-context pattern as the row tap, but with the HSX star
            // command. Passing the item tells the handler which row's star was tapped.
            starTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemHsxIndexStarCommand", source: HSXListView));
            starTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            starFrame.GestureRecognizers.Add(starTap);

            var starImage = new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(6)
            };
            // The icon source is bound per item, so the star's look follows each item's
            // ImageStarSource.
            starImage.SetBinding(SvgCachedImage.SourceProperty, "ImageStarSource");
            starFrame.Content = starImage;
            container.Children.Add(starFrame);

            // EndAndExpand pins the separator to the bottom of its 0.5-unit row, and the
            // two-column span draws it under both the data row and the star.
            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            Grid.SetColumn(separator, 0);
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 2);
            container.Children.Add(separator);

            // Each call builds a new view tree, so no views are shared between cells.
            return new ViewCell { View = container };
        }

        /// <summary>
        /// Builds the same tree as CreateHsxIndexItemCell, except that both commands are bound
        /// through HNXListView, the star uses ItemHnxIndexStarCommand, and the inner column shares
        /// differ. A layout change made in one builder must be repeated in the other if the two
        /// lists are to stay alike.
        /// </summary>
        private ViewCell CreateHnxIndexItemCell()
        {
            var container = new Grid
            {
                Padding = new Thickness(8, 0, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                RowSpacing = 0,
                ColumnSpacing = 0
            };
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.1, GridUnitType.Star) });
            container.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            container.RowDefinitions.Add(new RowDefinition());
            container.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });

            var rowGrid = new Grid
            {
                Padding = new Thickness(0),
                VerticalOptions = LayoutOptions.Center,
                Margin = new Thickness(0)
            };
            var rowTap = new TapGestureRecognizer();
            // The command resolves only when HNXListView's binding context exposes
            // IndexItemCommand. Otherwise the binding finds nothing and the tap has no command.
            rowTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.IndexItemCommand", source: HNXListView));
            rowTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            rowGrid.GestureRecognizers.Add(rowTap);
            // Shares 1.5, 0.9, 1.3 and 1.4 also total 5.1, giving about 29.4%, 17.6%, 25.5% and
            // 27.5%. This is a wider code column and a narrower value column than the HSX row has.
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });
            rowGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) });

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter
            {
                Property = Label.FontSizeProperty,
                Value = new OnPlatform<double>
                {
                    Platforms = { new On { Platform = new[] { Device.iOS, Device.Android }, Value = 16d } }
                }
            });
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("FontFamilyRegular") });
            labelStyle.Setters.Add(new Setter { Property = Label.MaxLinesProperty, Value = 1 });
            labelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            labelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            labelStyle.Setters.Add(new Setter { Property = Label.HorizontalTextAlignmentProperty, Value = TextAlignment.End });
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0) });
            rowGrid.Resources = new ResourceDictionary { labelStyle };

            var codeLabel = new Label
            {
                TextColor = (Color)FindResource("ColorFENNEVOBlue"),
                HorizontalOptions = LayoutOptions.Start,
                HorizontalTextAlignment = TextAlignment.Start
            };
            codeLabel.SetBinding(Label.TextProperty, "IndexCodeChange");
            rowGrid.Children.Add(codeLabel);

            var valueLabel = new Label();
            Grid.SetColumn(valueLabel, 1);
            valueLabel.SetBinding(Label.TextProperty, "IndexValue");
            valueLabel.SetBinding(Label.TextColorProperty, "ChangeColor");
            valueLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(valueLabel);

            var changeLabel = new Label();
            Grid.SetColumn(changeLabel, 2);
            changeLabel.SetBinding(Label.TextProperty, "Change");
            changeLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleChange", BindingMode.OneWay);
            changeLabel.SetBinding(Label.TextColorProperty, "ChangeColor");
            changeLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(changeLabel);

            var changePercentLabel = new Label();
            Grid.SetColumn(changePercentLabel, 2);
            changePercentLabel.SetBinding(Label.TextProperty, "ChangePercent");
            changePercentLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleChangePct", BindingMode.OneWay);
            changePercentLabel.SetBinding(Label.TextColorProperty, "ChangeColor");
            changePercentLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(changePercentLabel);

            var quantityLabel = new Label();
            Grid.SetColumn(quantityLabel, 3);
            quantityLabel.SetBinding(Label.TextProperty, "TotalQty");
            quantityLabel.TextColor = (Color)FindResource("ColorTextBlackGray");
            quantityLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleQuantity", BindingMode.OneWay);
            quantityLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(quantityLabel);

            var totalValueLabel = new Label();
            Grid.SetColumn(totalValueLabel, 3);
            totalValueLabel.SetBinding(Label.TextProperty, "TotalValue");
            totalValueLabel.TextColor = (Color)FindResource("ColorTextBlackGray");
            totalValueLabel.SetBinding(VisualElement.IsVisibleProperty, "IsVisibleValue", BindingMode.OneWay);
            totalValueLabel.PropertyChanged += ListView_OnPropertyChanged;
            rowGrid.Children.Add(totalValueLabel);

            container.Children.Add(rowGrid);

            var starFrame = new Frame
            {
                BorderColor = Color.Transparent,
                CornerRadius = 0f,
                HasShadow = false,
                Padding = new Thickness(0),
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(starFrame, 1);
            Grid.SetRow(starFrame, 0);
            var starTap = new TapGestureRecognizer();
            // Star taps in this cell go to ItemHnxIndexStarCommand rather than the HSX star
            // command, with the tapped item as the parameter.
            starTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ItemHnxIndexStarCommand", source: HNXListView));
            starTap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            starFrame.GestureRecognizers.Add(starTap);

            var starImage = new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                Margin = new Thickness(6)
            };
            starImage.SetBinding(SvgCachedImage.SourceProperty, "ImageStarSource");
            starFrame.Content = starImage;
            container.Children.Add(starFrame);

            var separator = new BoxView
            {
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0)
            };
            Grid.SetColumn(separator, 0);
            Grid.SetRow(separator, 1);
            Grid.SetColumnSpan(separator, 2);
            container.Children.Add(separator);

            return new ViewCell { View = container };
        }

        /// <summary>
        /// Resolves a resource by key, looking first in the page's own Resources and then in the
        /// application's. A page entry therefore shadows an application entry with the same key.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // Reached only when the page has no entry for the key. Application.Current is checked
            // for null before its dictionary is read.
            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
                return value;
            // Returns null when neither dictionary has the key. Callers that unbox the result to
            // Color then get a NullReferenceException at the cast.
            return null;
        }
    }
}
