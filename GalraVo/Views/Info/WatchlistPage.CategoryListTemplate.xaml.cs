/*
 * Builds in code a template that shows a bound category list as a fixed-height list of tappable
 * rows. The outer template creates the list view and hands it to the item template, so each row
 * can reach the command on the list view's binding context. A tap on a row sends the row's own
 * item to that command and also raises LabelItem_Tapped.
 */
using GalraVo.Controls;
using Syncfusion.ListView.XForms;
using Syncfusion.XForms.PopupLayout;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;

namespace GalraVo.Views.Info
{
    public partial class WatchlistPage
    {
        private DataTemplate CreateCategoryListTemplate()
        {
            return new DataTemplate(() =>
            {
                var container = new StackLayout
                {
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    Spacing = 0,
                    BackgroundColor = Color.Transparent
                };

                // The height is fixed at 120 with the scroll bar hidden, so rows beyond that
                // height are reached only by scrolling.
                var listViewWatchlist = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
                {
                    StyleId = "ListViewWatchlist",
                    Margin = new Thickness(0),
                    SelectionMode = ListViewSelectionMode.Single,
                    SeparatorVisibility = SeparatorVisibility.None,
                    HeightRequest = 120,
                    VerticalScrollBarVisibility = ScrollBarVisibility.Never
                };
                listViewWatchlist.SetBinding(ListView.ItemsSourceProperty, new Binding("CategoryList"));
                // The list view itself is passed in so that row bindings can reach its binding
                // context rather than the row's.
                listViewWatchlist.ItemTemplate = CreateCategoryItemTemplate(listViewWatchlist);

                container.Children.Add(listViewWatchlist);
                return container;
            });
        }

        private DataTemplate CreateCategoryItemTemplate(ListView listViewWatchlist)
        {
            return new DataTemplate(() =>
            {
                var itemLayout = new StackLayout
                {
                    Padding = new Thickness(0, 10, 0, 0),
                    BackgroundColor = Color.White,
                    HorizontalOptions = LayoutOptions.FillAndExpand
                };

                var tapGesture = new TapGestureRecognizer();
                // The path starts from the list view, so the command is looked up on the object
                // that holds CategoryList, not on the row item.
                tapGesture.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.SelectTemplateCommand", source: listViewWatchlist));
                // "." binds the whole row item, so the command receives the tapped category
                // itself.
                tapGesture.SetBinding(TapGestureRecognizer.CommandParameterProperty, new Binding("."));
                tapGesture.Tapped += LabelItem_Tapped;
                itemLayout.GestureRecognizers.Add(tapGesture);

                var nameLabel = new Label
                {
                    Margin = new Thickness(10, 0, 10, 0),
                    FontSize = 15,
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    Style = (Style)FindStaticResource("FontLabelRegular"),
                    TextColor = Color.Black,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                };
                // The label shows the row item directly, which suits a list of plain values.
                nameLabel.SetBinding(Label.TextProperty, new Binding("."));
                itemLayout.Children.Add(nameLabel);

                // A one-unit line pushed to the bottom of each row stands in for the list
                // separators that are switched off.
                var separator = new BoxView
                {
                    BackgroundColor = (Color)FindStaticResource("ColorFENNEVOLightGray"),
                    HeightRequest = 1,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.EndAndExpand
                };
                itemLayout.Children.Add(separator);

                return new ViewCell { View = itemLayout };
            });
        }
    }
}
