/*
 * Builds the menu list's row templates and the popup's header and content templates, then hands
 * them to the template selector and popup declared in XAML. The constructor wires the templates
 * once, and the selector then chooses among FolderBasic, ItemBasic, FolderFavorite and
 * ItemsFavorite for each item. CreateMenuItemCell assembles each item row in code from an SVG
 * icon, a one-line title and a notification badge, all bound by path to the row's binding context.
 */
using System;
using GalraVo.Helpers;
using GalraVo.ViewModels.Home;
using FFImageLoading.Cache;
using FFImageLoading.Forms;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.BadgeView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    public partial class MenuView : ContentView
    {
        public MenuView()
        {
            InitializeComponent();
            // The XAML's row and popup templates are empty; their bodies are built in code
            // (CreateMenuCell, MenuItemTemplate, LoadDataTemplate, PopupHeaderTemplate and
            // PopupContentTemplate).
            var selector = (MenuDataTemplateSelector)Resources["DataTemplateSelector"];
            selector.FolderBasic = new DataTemplate(CreateMenuCell);
            selector.ItemBasic = MenuItemTemplate;
            // LoadDataTemplate is called once per property, so the two favorite templates are
            // separate objects.
            selector.FolderFavorite = (DataTemplate)LoadDataTemplate();
            selector.ItemsFavorite = (DataTemplate)LoadDataTemplate();
            // Each popup template gets its own object holding popup, Page and this as they are
            // read at this moment. Its LoadDataTemplate is passed as the factory, so it runs
            // whenever the template is instantiated.
            popup.PopupView.HeaderTemplate = new DataTemplate(new PopupHeaderTemplate { root = this, parentValues = new object[] { popup, Page, this } }.LoadDataTemplate);
            popup.PopupView.ContentTemplate = new DataTemplate(new PopupContentTemplate { root = this, parentValues = new object[] { popup, Page, this } }.LoadDataTemplate);
        }

        /// <summary>
        /// Each read of this property returns a new DataTemplate; the selector keeps the single
        /// instance assigned in the constructor.
        /// </summary>
        internal static DataTemplate MenuItemTemplate => new DataTemplate(CreateMenuItemCell);

        private static ViewCell CreateMenuItemCell()
        {
            var icon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                CacheType = CacheType.Memory,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30
            };
            // Binding paths resolve against each cell's own binding context: Icon, TitleTab and
            // CountNoti.CountNotification.
            icon.SetBinding(CachedImage.SourceProperty, "Icon");

            var title = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                TextColor = Color.Black,
                FontSize = 16,
                MaxLines = 1,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            title.SetBinding(Label.TextProperty, "TitleTab");

            var badgeSettings = new BadgeSetting
            {
                BadgeAnimation = BadgeAnimation.None,
                FontSize = Device.RuntimePlatform == Device.Android ? 15d
                    : Device.RuntimePlatform == Device.iOS ? 11d
                    : 0d,
                BadgeType = BadgeType.Secondary,
                FontFamily = (string)Application.Current.Resources["FontHelvBold"],
                Offset = new Point(9, 3),
                BadgePosition = BadgePosition.TopRight
            };

            var badge = new SfBadgeView
            {
                HeightRequest = 30,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = true,
                Content = new Label
                {
                    BackgroundColor = Color.Transparent,
                    HeightRequest = 35,
                    WidthRequest = 35
                },
                BadgeSettings = badgeSettings
            };
            badge.SetBinding(SfBadgeView.BadgeTextProperty, "CountNoti.CountNotification");

            // Hides the badge while the bound count equals "0", so rows without notifications show
            // no bubble; otherwise IsVisible stays true.
            var hideWhenZero = new DataTrigger(typeof(SfBadgeView))
            {
                Binding = new Binding("CountNoti.CountNotification"),
                Value = "0"
            };
            hideWhenZero.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            badge.Triggers.Add(hideWhenZero);

            var badgeHolder = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
            badgeHolder.Children.Add(badge);

            // Rows nest as menu, then header, then content. Content lays out icon, title and badge
            // holder from left to right, and EndAndExpand on the holder pushes the badge to the
            // right edge.
            var content = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            content.Children.Add(icon);
            content.Children.Add(title);
            content.Children.Add(badgeHolder);

            var header = new StackLayout
            {
                StyleId = "Header",
                Margin = new Thickness(0),
                Padding = new Thickness(10, 5, 5, 5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            header.Children.Add(content);

            var menu = new StackLayout
            {
                StyleId = "Menu",
                Orientation = StackOrientation.Vertical
            };
            menu.Children.Add(header);

            return new ViewCell { View = menu };
        }
    }
}
