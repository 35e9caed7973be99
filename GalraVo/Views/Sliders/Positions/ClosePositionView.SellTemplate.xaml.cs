/*
 * Builds the row template for a list: each cell is a four-column grid that shows the bound Symbol,
 * a fixed translated label, the bound Quantity passed through a money converter, and a button that
 * runs the page's CloseOnePositionCommand for that row's item. FindResource supplies every colour
 * and the converter, preferring this view's resources over the application's. DataTemplateLoad
 * only returns the template. Its factory runs later, once per cell, so each row gets fresh
 * controls and repeats the resource lookups.
 */
using GalraVo.Helpers;
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Positions
{
    public partial class ClosePositionView : ContentView
    {
        /// <summary>
        /// Looks in this view's resources (which hold only its styles and templates), then in the
        /// application's; a key in neither throws.
        /// </summary>
        private object FindResource(string key)
        {
            // Resources can be null when the view declares none, so it is checked before
            // TryGetValue. A key found here shadows an application entry with the same key.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }

       /// <summary>
       /// The row of a short position: symbol, side, quantity and a button that closes it.
       /// </summary>
       DataTemplate DataTemplateLoad()
        {
            // This factory runs each time the list needs a new cell, not when DataTemplateLoad is
            // called. Each cell therefore gets its own grid, labels and button.
            var cellTemplate = new DataTemplate(() =>
            {
                // Create a ListView cell and do the binding
                var cell = new ViewCell();

                // Star widths 3:2:2:3 split the row proportionally; at 300 units wide the columns
                // get 90, 60, 60 and 90. The 39-unit content row plus the 1-unit divider row add
                // up to the 40 requested height.
                var grid = new Grid
                {
                    RowSpacing = 0,
                    HeightRequest = 40,
                    ColumnSpacing = 0,
                    ColumnDefinitions = {
                        new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                        new ColumnDefinition{Width=new GridLength(2,GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(2,GridUnitType.Star)},
                        new ColumnDefinition{Width=new GridLength(3,GridUnitType.Star)},
                    },
                    RowDefinitions = {
                        new RowDefinition{Height=new GridLength(39,GridUnitType.Absolute)},
                        new RowDefinition{Height=new GridLength(1,GridUnitType.Absolute)}
                    },
                };
                // Column 0 stacks the symbol label above a 0.5-wide box kept at the column's end,
                // which draws the vertical separator between columns.
                var layoutButton = new StackLayout
                {
                    Spacing = 0.0,
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(layoutButton, 0);
                Grid.SetRow(layoutButton, 0);
                var Label = new Label
                {
                    TextColor = (Color)FindResource("ColorPriceDown"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The binding has no Source, so it resolves Symbol against the cell's
                // BindingContext, which is the list item the row displays.
                Label.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding() { Path = "Symbol" });

                layoutButton.Children.Add(Label);
                //divider
                var vLabel = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                    WidthRequest=0.5,
                    HorizontalOptions=LayoutOptions.End
                };
                layoutButton.Children.Add(vLabel);
                grid.Children.Add(layoutButton);

                var layoutEntry = new StackLayout
                {
                    Spacing = 0.0,
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(layoutEntry, 1);
                Grid.SetRow(layoutEntry, 0);

                // The text comes from the translation extension with key "1122", resolved once per
                // cell. ProvideValue receives no service provider, and the label is not bound, so
                // every row shows the same text.
                var LabelEntry = new Label
                {
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "1122" }).ProvideValue(null),
                    TextColor = (Color)FindResource("ColorPriceDown"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new OnPlatform<Thickness> { iOS = new Thickness(0, 0, 5, 0), Android = new Thickness(0, 0, 10, 0) }
                };

                layoutEntry.Children.Add(LabelEntry);

                var vLabelEntry = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                    WidthRequest = 0.5,
                    HorizontalOptions = LayoutOptions.End
                };
                layoutEntry.Children.Add(vLabelEntry);
                grid.Children.Add(layoutEntry);

                var layoutLabel = new StackLayout
                {
                    Spacing = 0.0,
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(layoutLabel, 2);
                Grid.SetRow(layoutLabel, 0);

                var LabelQty = new Label
                {
                    TextColor = (Color)FindResource("ColorPriceDown"),
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Margin = new OnPlatform<Thickness> { iOS = new Thickness(0, 0, 5, 0), Android = new Thickness(0, 0, 10, 0) }
                };
                // Quantity goes through the converter stored under "StringToMoney". The cast fails
                // at cell creation if that resource is not an IValueConverter.
                LabelQty.SetBinding(Xamarin.Forms.Label.TextProperty, new Xamarin.Forms.Binding() { Path = "Quantity", Converter = (Xamarin.Forms.IValueConverter)FindResource("StringToMoney") });

                layoutLabel.Children.Add(LabelQty);

                var vLabelPrice = new BoxView
                {
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                    WidthRequest = 0.5,
                    HorizontalOptions = LayoutOptions.End
                };
                layoutLabel.Children.Add(vLabelPrice);
                grid.Children.Add(layoutLabel);

                // Column 3 holds only the close button, with no separator after it because it is
                // the last column.
                var layoutPrice = new StackLayout
                {
                    Spacing = 0.0,
                    Orientation = StackOrientation.Vertical,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                layoutPrice.StyleId = "layoutButton";
                Grid.SetColumn(layoutPrice, 3);
                Grid.SetRow(layoutPrice, 0);

                var btn = new Button
                {
                    CornerRadius = 12,
                    HeightRequest = 25,
                    WidthRequest = 60,
                    BackgroundColor = (Color)FindResource("ColorPriceUp"),
                    Padding = new Thickness(2),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    Text = (string)((IMarkupExtension)new TranslateExtension { Text = "1121" }).ProvideValue(null)
                };
                btn.TextColor = Color.White;
                // layoutPrice inherits the cell's BindingContext, so the command parameter is the
                // row's own item, and it follows the item if the cell is reused.
                btn.SetBinding(Xamarin.Forms.Button.CommandParameterProperty, new Binding() { Source = layoutPrice, Path = "BindingContext" });
                // The row's context is the item, so the command is read from the Page's
                // BindingContext instead. Because the binding goes through the path, a new page
                // context updates the command on existing cells.
                btn.SetBinding(Xamarin.Forms.Button.CommandProperty, new Binding() { Source = Page, Path = "BindingContext.CloseOnePositionCommand" });
                btn.HorizontalOptions = LayoutOptions.CenterAndExpand;
                btn.VerticalOptions = LayoutOptions.CenterAndExpand;
                layoutPrice.Children.Add(btn);
                grid.Children.Add(layoutPrice);

                //Line Divider
                var lineDivider = new BoxView
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Margin = new Thickness(0),
                    BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                    HeightRequest = 0.5
                };

                // This Grid.Children.Add overload takes left, right, top and bottom edges. Columns
                // 0 to 4 make the divider span all four columns, and rows 1 to 2 place it in the
                // 1-unit bottom row.
                grid.Children.Add(lineDivider, 0, 4, 1, 2);

                // The grid becomes the cell's whole content; the cell adds no other views.
                cell.View = grid;

                return cell;
            });
            return cellTemplate;

        }

    }
}
