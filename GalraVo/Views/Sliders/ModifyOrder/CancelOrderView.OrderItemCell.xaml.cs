/*
 * Builds the row template for a list of orders in code: a ViewCell whose grid shows TranID,
 * Symbol, Quantity, Price and Note across five star-sized columns, with a thin separator row
 * below. Colors, the small font size and the money converter come from FindResource, which checks
 * the view's own resources first and then the application's. CreateCellColumn wraps each label in
 * a horizontal stack that ends in a vertical divider. The note label changes style when Note
 * matches a translated text, and tapping it sends the row's item to a command on the binding
 * context of the element named "Page".
 */
using GalraVo.Helpers;
using GalraVo.Models;
using Syncfusion.SfTabView.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
namespace GalraVo.Views.Sliders.ModifyOrder
{
    public partial class CancelOrderView : ContentView
    {

        private object FindResource(string key)
        {
            // Resources can be null, so it is tested before lookup; a local entry overrides the
            // application one with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            // A key missing from both dictionaries is not handled here and surfaces from the
            // application dictionary's indexer.
            return Application.Current.Resources[key];
        }

        private StackLayout CreateCellColumn(Label label, int column)
        {
            var layout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // Every column sits in row 0; row 1 is left for the full-width separator.
            Grid.SetRow(layout, 0);
            Grid.SetColumn(layout, column);
            layout.Children.Add(label);
            // Added after the label with End alignment, this 0.5-wide box draws the divider on the
            // column's right edge.
            layout.Children.Add(new BoxView
            {
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 0.5
            });
            return layout;
        }

        private Label CreateCenteredLabel(string path)
        {
            var label = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("ColorPriceUp"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            label.SetBinding(Label.TextProperty, path);
            return label;
        }

        /// <summary>
        /// The right margin of 5 keeps right-aligned numbers off the divider line.
        /// </summary>
        private Label CreateMoneyLabel(string path, object converterParameter)
        {
            var label = new Label
            {
                Margin = new Thickness(0, 0, 5, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                TextColor = (Color)FindResource("ColorPriceUp"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // converterParameter goes to StringToMoney unchanged: Quantity passes null and Price
            // passes "2".
            label.SetBinding(Label.TextProperty, new Binding(path,
                converter: (IValueConverter)FindResource("StringToMoney"),
                converterParameter: converterParameter));
            return label;
        }

        private ViewCell LoadOrderItemCell()
        {
            var cell = new ViewCell();
            // Each cell gets its own name scope, so registering "layoutButton" in every row does
            // not collide between rows.
            var nameScope = new NameScope();
            NameScope.SetNameScope(cell, nameScope);

            var grid = new Grid
            {
                ColumnSpacing = 0,
                HeightRequest = 40,
                RowSpacing = 0
            };
            // The star weights add up to 22, so for example TranID gets 3/22 of the width and Note
            // gets 7/22.
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.3, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.7, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });
            // Row heights of 39 and 1 add up to the grid's HeightRequest of 40.
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(39) });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1) });

            grid.Children.Add(CreateCellColumn(CreateCenteredLabel("TranID"), 0));
            grid.Children.Add(CreateCellColumn(CreateCenteredLabel("Symbol"), 1));
            grid.Children.Add(CreateCellColumn(CreateMoneyLabel("Quantity", null), 2));

            var layoutButton = CreateCellColumn(CreateMoneyLabel("Price", "2"), 3);
            ((INameScope)nameScope).RegisterName("layoutButton", layoutButton);
            // StyleId is only filled in when it is still unset, so an existing value is kept.
            if (layoutButton.StyleId == null)
                layoutButton.StyleId = "layoutButton";
            grid.Children.Add(layoutButton);

            var noteLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(noteLayout, 0);
            Grid.SetColumn(noteLayout, 4);

            var noteLabel = new Label
            {
                FontSize = (double)FindResource("FontSizeSmall"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = (Color)FindResource("ColorPriceUp"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            noteLabel.SetBinding(Label.TextProperty, "Note");

            // When Note equals the translated text for key "1179", the trigger applies
            // ColorPriceDown and an underline, and removes them once Note no longer matches.
            var errorTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("Note"),
                Value = new TranslateExtension { Text = "1179" }.ProvideValue(null)
            };
            errorTrigger.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("ColorPriceDown") });
            errorTrigger.Setters.Add(new Setter { Property = Label.TextDecorationsProperty, Value = TextDecorations.Underline });
            noteLabel.Triggers.Add(errorTrigger);

            var tapGesture = new TapGestureRecognizer();
            // The source is looked up by the name "Page" once, when the cell is built, and the
            // command path is then read from that element's BindingContext.
            tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                new Binding("BindingContext.ShowErrorCancelCommand", source: this.FindByName<object>("Page")));
            // "." passes the row's whole bound item as the command parameter.
            tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
            noteLabel.GestureRecognizers.Add(tapGesture);

            noteLayout.Children.Add(noteLabel);
            grid.Children.Add(noteLayout);

            var separator = new BoxView
            {
                Margin = new Thickness(0),
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The separator spans all five columns in the 1-unit row, which draws a line under the
            // row.
            Grid.SetRow(separator, 1);
            Grid.SetColumn(separator, 0);
            Grid.SetColumnSpan(separator, 5);
            grid.Children.Add(separator);

            cell.View = grid;
            return cell;
        }
    }
}
