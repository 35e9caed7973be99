/*
 * Builds in code the item template for the stock list of the place-order view, where each cell is
 * a tappable row showing a stock code above a thin separator line. Tapping a row runs the view
 * model's SelectItemStockCommand with that row's StockCode, and the font and colours are read from
 * the view's resources or else the application's.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Order
{
    public partial class PlaceOrderView : ContentView
    {
        void ClickItemListStock_Tapped(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// The view's own dictionary is checked first, so a local entry overrides an app-wide one;
        /// the application dictionary is then read without a check, so the key must exist there.
        /// </summary>
        private object FindResource(string key)
        {
            if (Resources != null && Resources.TryGetValue(key, out var value))
            {
                return value;
            }
            return Application.Current.Resources[key];
        }

        private DataTemplate CreateListStockItemTemplate()
        {
            return new DataTemplate(() =>
            {
                var stockLayout = new StackLayout
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    BackgroundColor = Color.Transparent,
                    Spacing = 0
                };

                var tapGesture = new TapGestureRecognizer();
                // ListStockLayout is the binding source because each cell's BindingContext is a
                // stock item, not the object holding the command.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectItemStockCommand", source: ListStockLayout));
                // With no source given, this binds against the cell's stock item, so the command
                // receives that row's code.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("StockCode"));
                tapGesture.Tapped += ClickItemListStock_Tapped;
                stockLayout.GestureRecognizers.Add(tapGesture);

                // FindResource returns object, so each cast requires the resource to hold a string
                // or Color.
                var stockCodeLabel = new Label
                {
                    Margin = new Thickness(20, 0, 0, 0),
                    FontFamily = (string)FindResource("FontFamilyRegular"),
                    FontSize = 14,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    HorizontalTextAlignment = TextAlignment.Start,
                    TextColor = (Color)FindResource("ColorTextBlackGray"),
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    VerticalTextAlignment = TextAlignment.Center
                };
                stockCodeLabel.SetBinding(Label.TextProperty, new Binding("StockCode"));
                stockLayout.Children.Add(stockCodeLabel);

                var separator = new BoxView
                {
                    BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                    CornerRadius = new CornerRadius(0),
                    HeightRequest = 0.5,
                    Color = (Color)FindResource("ColorFENNEVOLightGray")
                };
                stockLayout.Children.Add(separator);

                // The factory runs once per cell, so each row gets its own layout and gesture.
                return new ViewCell { View = stockLayout };
            });
        }
    }
}
