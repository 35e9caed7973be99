/*
 * Builds the row template for a list of codes, where each row shows its item as text above a thin
 * divider. Tapping a row runs SelectCodeListCommand from the binding context of the element named
 * "ListViewWatchlist", passing the row's item, and also raises LabelItem_Tapped. Styles and colors
 * are looked up in the page's resources first, then in the application's.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info
{
    public partial class OverviewPage : ContentPage
    {
        private DataTemplate CreateCodeListItemTemplate()
        {
            // The factory runs once per row, so each row gets its own gesture and views.
            return new DataTemplate(() =>
            {
                var tapGesture = new TapGestureRecognizer();
                // The row's own binding context is the item, so the command is taken from the
                // named list's context instead.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty,
                    new Binding("BindingContext.SelectCodeListCommand", source: FindByName("ListViewWatchlist")));
                // "." binds the whole item, so the tapped item itself becomes the command
                // parameter.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tapGesture.Tapped += LabelItem_Tapped;

                var label = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = (Style)GetStaticResource("FontLabelRegular"),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                label.SetBinding(Label.TextProperty, new Binding("."));

                var divider = new BoxView
                {
                    BackgroundColor = (Color)GetStaticResource("ColorFENNEVOLightGray"),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };

                var layout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };
                layout.GestureRecognizers.Add(tapGesture);
                layout.Children.Add(label);
                layout.Children.Add(divider);

                return new ViewCell { View = layout };
            });
        }

        private object GetStaticResource(string key)
        {
            // A key found in the page's resources takes precedence over the same key in the
            // application's.
            if (Resources != null && Resources.TryGetValue(key, out var value))
                return value;
            return Application.Current.Resources[key];
        }
    }
}
