/*
 * Builds, in code, a list cell for one market index row of the watchlist page. The cell shows two
 * single-line labels: the index code, value, change and change percent, and below that the total
 * quantity and total value with translated captions. Unsourced bindings read from the row item set
 * as the cell's BindingContext. Tapping the cell runs ItemIndexCommand from the ListViewIndexes
 * binding context and passes the row item. FindStaticResource resolves font keys, first from the
 * page's resources and then from the application's.
 */
using System.Collections.Generic;
using GalraVo.Helpers;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{
    public partial class WatchlistPage : ContentPage
    {
        /// <summary>
        /// Each call builds a new cell and view tree, so no spans or handlers are shared between
        /// rows. Value, change, percent and total spans also raise this class's property-changed
        /// handlers.
        /// </summary>
        private ViewCell CreateIndexItemCell()
        {
            var cell = new ViewCell();
            // A separate name scope per cell lets every row register its own "LabelQuantity"
            // without the names clashing across rows.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            var container = new ContentView
            {
                BackgroundColor = Color.Transparent
            };

            var tap = new TapGestureRecognizer();
            // The cell's BindingContext is the row item, so the page-level command is reached
            // through ListViewIndexes' BindingContext instead.
            tap.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ItemIndexCommand", source: ListViewIndexes));
            // The "." path passes the whole row item as the command parameter.
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            container.GestureRecognizers.Add(tap);

            var stack = new StackLayout
            {
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Vertical,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center,
                HeightRequest = Device.RuntimePlatform == Device.Android ? 120d
                    : Device.RuntimePlatform == Device.iOS ? 100d
                    : 0d
            };

            // Index code, value, change and change percent
            var indexLabel = new Label
            {
                Margin = new Thickness(0),
                MaxLines = 1,
                VerticalOptions = LayoutOptions.Center
            };
            // Spans in order: code, ": ", value, two spaces, change, two spaces, percent.
            var indexText = new FormattedString();

            var codeSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontHelvBold"),
                FontSize = 13
            };
            codeSpan.SetBinding(Span.TextProperty, new Binding("IndexCodeChange"));
            // The code and separator keep a fixed white colour. Value, change and percent take
            // their colour from ChangeColor.
            codeSpan.TextColor = Color.White;
            indexText.Spans.Add(codeSpan);

            var separatorSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontHelvBold"),
                FontSize = 13,
                Text = ": ",
                TextColor = Color.White
            };
            indexText.Spans.Add(separatorSpan);

            var valueSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 13
            };
            valueSpan.SetBinding(Span.TextProperty, new Binding("IndexValue", BindingMode.OneWay));
            // Span.PropertyChanged fires for any span property, not only Text. The ChangeColor
            // binding below is set after this subscription, so colour updates also reach the
            // handler.
            valueSpan.PropertyChanged += IndexValue_OnPropertyChanged;
            valueSpan.SetBinding(Span.TextColorProperty, new Binding("ChangeColor"));
            indexText.Spans.Add(valueSpan);

            var gapSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 13,
                Text = "  "
            };
            indexText.Spans.Add(gapSpan);

            var changeSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 13
            };
            // The change and percent spans share ChangeColor with the value span, so the whole
            // figure group changes colour together.
            changeSpan.SetBinding(Span.TextProperty, new Binding("Change", BindingMode.OneWay));
            changeSpan.SetBinding(Span.TextColorProperty, new Binding("ChangeColor"));
            changeSpan.PropertyChanged += Change_OnPropertyChanged;
            indexText.Spans.Add(changeSpan);

            var secondGapSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 13,
                Text = "  "
            };
            indexText.Spans.Add(secondGapSpan);

            var changePercentSpan = new Span();
            // The handler is attached before FontFamily, FontSize and the bindings are set. Those
            // assignments therefore also raise it.
            changePercentSpan.PropertyChanged += ChangePercent_OnPropertyChanged;
            changePercentSpan.FontFamily = (string)FindStaticResource("FontFamilyRegular");
            changePercentSpan.FontSize = 13;
            // The format " {0:N}%" gives two decimals with group separators in the current
            // culture; in en-US, 1234.5 shows as " 1,234.50%". The leading space adds to the
            // two-space gap before it.
            changePercentSpan.SetBinding(Span.TextProperty,
                new Binding("ChangePercent", BindingMode.OneWay, stringFormat: " {0:N}%"));
            changePercentSpan.SetBinding(Span.TextColorProperty, new Binding("ChangeColor"));
            indexText.Spans.Add(changePercentSpan);

            indexLabel.FormattedText = indexText;
            stack.Children.Add(indexLabel);

            // Total quantity and total value
            var quantityLabel = new Label
            {
                StyleId = "LabelQuantity"
            };
            ((INameScope)nameScope).RegisterName("LabelQuantity", quantityLabel);
            // Layout settings come after the name is registered, which works because RegisterName
            // only maps the name to the instance.
            quantityLabel.Margin = new Thickness(0);
            quantityLabel.MaxLines = 1;
            quantityLabel.VerticalOptions = LayoutOptions.Center;
            var quantityText = new FormattedString();

            var quantityCaptionSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 12,
                Text = (string)new TranslateExtension { Text = "1141" }.ProvideValue(null),
                TextColor = Color.White
            };
            quantityText.Spans.Add(quantityCaptionSpan);

            var quantitySpaceSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 12,
                Text = " ",
                TextColor = Color.White
            };
            quantityText.Spans.Add(quantitySpaceSpan);

            var totalQtySpan = new Span();
            // As with the percent span, the handler is subscribed before the font and binding are
            // set, so it sees those changes too.
            totalQtySpan.PropertyChanged += TotalQty_OnPropertyChanged;
            totalQtySpan.FontFamily = (string)FindStaticResource("FontFamilyRegular");
            totalQtySpan.FontSize = 12;
            totalQtySpan.SetBinding(Span.TextProperty, new Binding("TotalQty", BindingMode.OneWay));
            totalQtySpan.TextColor = Color.White;
            quantityText.Spans.Add(totalQtySpan);

            var quantityGapSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 12,
                Text = " ",
                TextColor = Color.White
            };
            quantityText.Spans.Add(quantityGapSpan);

            var valueCaptionSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 12,
                Text = (string)new TranslateExtension { Text = "1142" }.ProvideValue(null),
                TextColor = Color.White
            };
            quantityText.Spans.Add(valueCaptionSpan);

            var valueSpaceSpan = new Span
            {
                FontFamily = (string)FindStaticResource("FontFamilyRegular"),
                FontSize = 12,
                Text = " ",
                TextColor = Color.White
            };
            quantityText.Spans.Add(valueSpaceSpan);

            var totalValueSpan = new Span();
            // Same pattern as the quantity span: the handler observes the font, size, text and
            // colour assignments that follow.
            totalValueSpan.PropertyChanged += TotalValue_OnPropertyChanged;
            totalValueSpan.FontFamily = (string)FindStaticResource("FontFamilyRegular");
            totalValueSpan.FontSize = 12;
            totalValueSpan.SetBinding(Span.TextProperty, new Binding("TotalValue", BindingMode.OneWay));
            totalValueSpan.TextColor = Color.White;
            quantityText.Spans.Add(totalValueSpan);

            quantityLabel.FormattedText = quantityText;
            stack.Children.Add(quantityLabel);

            // The tap recognizer sits on the transparent container, so taps anywhere in the
            // container, not only on the text, reach the command.
            container.Content = stack;
            cell.View = container;
            return cell;
        }

        /// <summary>
        /// Page resources take priority over application resources for the same key. Callers cast
        /// the result to string, so a resource of another type fails at the cast, not here.
        /// </summary>
        private object FindStaticResource(string key)
        {
            // A null Resources dictionary is skipped, and the lookup falls through to the
            // application.
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }

            if (Application.Current != null && Application.Current.Resources.TryGetValue(key, out value))
            {
                return value;
            }

            // A missing key stops building the whole cell, because every font lookup in
            // CreateIndexItemCell goes through here.
            throw new KeyNotFoundException($"StaticResource not found for key {key}");
        }
    }
}
