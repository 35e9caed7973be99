/*
 * Builds, in code rather than XAML, the row template for a MenuView list. Each row is a ViewCell
 * whose vertical stack holds one horizontal header: a one-line title bound to the item's TitleTab
 * on the left, and a 15×15 SVG icon bound to FavoriteIcon on the right.
 */
using System;
using System.Reactive;

using GalraVo.ViewModels.Home;

using FFImageLoading.Svg.Forms;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    public partial class MenuView : ContentView
    {
        #region Progress Templates

        /// <summary>
        /// The return type is object, so callers must cast it to DataTemplate. The factory lambda
        /// runs once per realised row, so each row gets its own controls, and their bindings
        /// resolve against that row's item.
        /// </summary>
        public object LoadDataTemplate()
        {
            return new DataTemplate(() =>
            {
                var menu = new StackLayout() { Orientation = StackOrientation.Vertical, StyleId = "Menu" };

                var header = new StackLayout()
                {
                    StyleId = "Header",
                    Margin = 0,
                    Padding = new Thickness(10, 5, 5, 5),
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };

                // StartAndExpand here and EndAndExpand on the icon's stack push the title to the
                // left and the icon to the right.
                var sl = new StackLayout() { Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };

                // MaxLines of 1 keeps every row a single line high, however long the title is.
                var lbText = new Label()
                {
                    Margin = new Thickness(5,0,0,0),
                    FontSize = 16,
                    MaxLines = 1,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                };
                lbText.SetBinding(Label.TextProperty, "TitleTab");

                sl.Children.Add(lbText);
                header.Children.Add(sl);

                var slFavorite = new StackLayout()
                {
                    Margin = new Thickness(10, 0, 0, 0),
                    HorizontalOptions = LayoutOptions.EndAndExpand
                };

                // The fixed 15×15 size, with right and bottom margins of 17 and 5, keeps the icon
                // inset from the header's edge.
                SvgCachedImage imgIconFavorite = new SvgCachedImage()
                {
                    Margin = new Thickness(0, 0, 17, 5),
                    HeightRequest = 15,
                    HorizontalOptions = LayoutOptions.EndAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 15
                };

                // Green when the row is a favourite, else gray.
                imgIconFavorite.SetBinding(SvgCachedImage.SourceProperty, "FavoriteIcon");
                slFavorite.Children.Add(imgIconFavorite);
                header.Children.Add(slFavorite);

                menu.Children.Add(header);

                // The template yields a Cell, as Cell-based lists such as ListView require.
                return new ViewCell { View = menu };
            });
        }
        #endregion
    }

}
