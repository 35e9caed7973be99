/*
 * Builds the overview page in code: a title bar with app-switch, notification bell, count badge
 * and money-bar toggle, then an expandable money bar, a horizontal index strip and a watch-list
 * table, all bound to the binding context's properties and commands. The built views are kept in
 * fields. Tapping the watch-list title or its arrow toggles a popup list chooser anchored to the
 * arrow.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.BadgeView;
using Syncfusion.XForms.PopupLayout;
using GalraVo.Helpers;
using GalraVo.Views.Template;

namespace GalraVo.Views.Info
{
    public partial class OverviewPage : ContentPage
    {
        /// <summary>
        /// Holds only the auto-playing bell, not the still one that shares its column.
        /// </summary>
        private Lottie.Forms.AnimationView AnimationView;
        private SfBadgeView Badge;
        private SvgCachedImage MoneyBarVisibilityChangeButton;
        private StackLayout MainLayout;
        private Xamarin.CommunityToolkit.UI.Views.Expander ExpanderMoney;
        private CollectionView ListViewIndexes;
        private Label lbTitle;
        private SfPopupLayout popupLayout;
        private StackLayout stackDown;
        private Syncfusion.ListView.XForms.SfListView ListViewWatchlist;

        /// <summary>
        /// Two bells overlap in column 2: when CountNoti.IsCheckCount is "True" the animated one
        /// shows and the still one hides. The badge hides at a count of "0", and the arrow turns
        /// 180 or 0 degrees with IsExpander.
        /// </summary>
        private void InitializeComponent()
        {
            string Translate(string key) => (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

            var titleView = new Grid
            {
                Padding = new Thickness(0.0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnSpacing = 0.0,
                VerticalOptions = LayoutOptions.Center
            };
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5.0, GridUnitType.Star) });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            titleView.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            var titleLabel = new Label
            {
                FontFamily = (string)Application.Current.Resources["FontHelvBold"],
                FontSize = (double)Application.Current.Resources["FontSizeNavigationBar"],
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Start,
                Text = "LorbeTia Futures",
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetColumn(titleLabel, 0);
            titleView.Children.Add(titleLabel);

            var changeAppLayout = new StackLayout
            {
                Margin = new Thickness(0.0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 33.0,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(changeAppLayout, 1);
            var changeAppTap = new TapGestureRecognizer();
            changeAppTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "ChangeAppCommand" });
            changeAppLayout.GestureRecognizers.Add(changeAppTap);
            var imgChangeApp = new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_change_app.svg"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20.0
            };
            changeAppLayout.Children.Add(imgChangeApp);
            titleView.Children.Add(changeAppLayout);

            var LayoutNotification = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 50.0,
                IsVisible = false
            };
            Grid.SetColumn(LayoutNotification, 2);
            var LayoutNotification_Trigger = new DataTrigger(typeof(StackLayout)) { Binding = new Binding { Path = "CountNoti.IsCheckCount" }, Value = "True" };
            LayoutNotification_Trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = true });
            LayoutNotification.Triggers.Add(LayoutNotification_Trigger);
            var AnimationBell = new Lottie.Forms.AnimationView
            {
                Animation = "bell.json",
                BackgroundColor = Color.Transparent,
                RepeatMode = Lottie.Forms.RepeatMode.Reverse,
                AutoPlay = true,
                HeightRequest = 28.0,
                Speed = 1.5F,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 28.0
            };
            LayoutNotification.Children.Add(AnimationBell);
            titleView.Children.Add(LayoutNotification);

            var LayoutNotificationOne = new StackLayout
            {
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 50.0,
                IsVisible = true
            };
            Grid.SetColumn(LayoutNotificationOne, 2);
            var LayoutNotificationOne_Trigger = new DataTrigger(typeof(StackLayout)) { Binding = new Binding { Path = "CountNoti.IsCheckCount" }, Value = "True" };
            LayoutNotificationOne_Trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            LayoutNotificationOne.Triggers.Add(LayoutNotificationOne_Trigger);
            var AnimationBell2 = new Lottie.Forms.AnimationView
            {
                Animation = "bell.json",
                BackgroundColor = Color.Transparent,
                RepeatMode = Lottie.Forms.RepeatMode.Reverse,
                AutoPlay = false,
                HeightRequest = 28.0,
                Speed = 0F,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 28.0
            };
            LayoutNotificationOne.Children.Add(AnimationBell2);
            titleView.Children.Add(LayoutNotificationOne);

            var countBadge = new SfBadgeView
            {
                WidthRequest = 36.0,
                HeightRequest = 33.0,
                BackgroundColor = Color.Transparent,
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0),
                HorizontalOptions = Device.RuntimePlatform == Device.iOS ? LayoutOptions.CenterAndExpand : LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                IsVisible = true
            };
            Grid.SetColumn(countBadge, 2);
            countBadge.SetBinding(SfBadgeView.BadgeTextProperty, new Binding { Mode = BindingMode.TwoWay, Path = "CountNoti.CountNotification" });
            var countBadge_Trigger = new DataTrigger(typeof(SfBadgeView)) { Binding = new Binding { Mode = BindingMode.TwoWay, Path = "CountNoti.CountNotification" }, Value = "0" };
            countBadge_Trigger.Setters.Add(new Setter { Property = VisualElement.IsVisibleProperty, Value = false });
            countBadge.Triggers.Add(countBadge_Trigger);
            countBadge.Content = new Label
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 35.0,
                WidthRequest = 30.0
            };
            var StyleBadge__BadgeSetting = new BadgeSetting
            {
                BadgePosition = BadgePosition.TopRight,
                BadgeAnimation = BadgeAnimation.None,
                FontSize = 11.0,
                BadgeType = BadgeType.Success,
                FontFamily = (string)Application.Current.Resources["FontHelvBold"]
            };
            StyleBadge__BadgeSetting.SetBinding(BadgeSetting.OffsetProperty, new Binding { Path = "CountNoti.OffsetBadge" });
            if (Device.RuntimePlatform == Device.iOS)
                StyleBadge__BadgeSetting.TextPadding = new Thickness(2.0);
            countBadge.BadgeSettings = StyleBadge__BadgeSetting;
            titleView.Children.Add(countBadge);

            var notificationView = new ContentView
            {
                WidthRequest = 36.0,
                HeightRequest = 33.0,
                BackgroundColor = Color.Transparent
            };
            Grid.SetColumn(notificationView, 2);
            var notificationTap = new TapGestureRecognizer();
            notificationTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "NotificationCommand" });
            notificationView.GestureRecognizers.Add(notificationTap);
            titleView.Children.Add(notificationView);

            var moneyBarLayout = new StackLayout
            {
                BackgroundColor = Color.Transparent,
                HeightRequest = 33.0,
                HorizontalOptions = LayoutOptions.End,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 33.0,
                Padding = Device.RuntimePlatform == Device.Android ? new Thickness(0.0, 0.0, 13.0, 0.0) : new Thickness(0.0)
            };
            Grid.SetColumn(moneyBarLayout, 3);
            var moneyBarTap = new TapGestureRecognizer();
            moneyBarTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "MoneyBarVisibilityChangeCommand" });
            moneyBarLayout.GestureRecognizers.Add(moneyBarTap);
            var btnExpanded = new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 20.0,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Rotation = 180.0,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_down_arrow_white.svg"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 20.0
            };
            var btnExpanded_Trigger = new DataTrigger(typeof(SvgCachedImage)) { Binding = new Binding { Path = "IsExpander" }, Value = "True" };
            btnExpanded_Trigger.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 180.0 });
            btnExpanded.Triggers.Add(btnExpanded_Trigger);
            var btnExpanded_Trigger2 = new DataTrigger(typeof(SvgCachedImage)) { Binding = new Binding { Path = "IsExpander" }, Value = "False" };
            btnExpanded_Trigger2.Setters.Add(new Setter { Property = VisualElement.RotationProperty, Value = 0.0 });
            btnExpanded.Triggers.Add(btnExpanded_Trigger2);
            moneyBarLayout.Children.Add(btnExpanded);
            titleView.Children.Add(moneyBarLayout);
            NavigationPage.SetTitleView(this, titleView);

            var mainLayout = new StackLayout { BackgroundColor = Color.White, Spacing = 0.0 };
            var expanderMoney = new Xamarin.CommunityToolkit.UI.Views.Expander();
            expanderMoney.SetBinding(Xamarin.CommunityToolkit.UI.Views.Expander.IsExpandedProperty, new Binding { Path = "IsExpander" });
            expanderMoney.ContentTemplate = CreateMoneyBarTemplate();
            mainLayout.Children.Add(expanderMoney);

            var gridContent = new Grid { RowSpacing = 0.0 };
            gridContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            gridContent.RowDefinitions.Add(new RowDefinition { Height = new GridLength(Device.RuntimePlatform == Device.Android ? 108.0 : 93.0) });
            gridContent.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var lbReloadData = new Label
            {
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0, 5.0),
                BackgroundColor = new Color(0.9019607901573181, 0.9019607901573181, 0.9019607901573181, 1.0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center
            };
            Grid.SetRow(lbReloadData, 0);
            lbReloadData.SetBinding(VisualElement.IsVisibleProperty, new Binding { Path = "IsLossDataStock" });
            var reloadDataText = new FormattedString();
            reloadDataText.Spans.Add(new Span { FontSize = 12.0, Text = Translate("1429"), TextColor = Color.Red });
            reloadDataText.Spans.Add(new Span { Text = "  " });
            reloadDataText.Spans.Add(new Span
            {
                FontFamily = "FontAwesomeSolid",
                FontSize = 15.0,
                Text = "\uF2F1",
                TextColor = (Color)Application.Current.Resources["ColorFENNEVOBlue"]
            });
            lbReloadData.FormattedText = reloadDataText;
            var reloadDataTap = new TapGestureRecognizer();
            reloadDataTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "ReloadDataCommand" });
            lbReloadData.GestureRecognizers.Add(reloadDataTap);
            gridContent.Children.Add(lbReloadData);

            var listViewIndexes = new CollectionView
            {
                Margin = new Thickness(0.0, 8.0, 0.0, 5.0),
                BackgroundColor = Color.White,
                HorizontalScrollBarVisibility = ScrollBarVisibility.Never,
                ItemsLayout = LinearItemsLayout.Horizontal,
                HeightRequest = Device.RuntimePlatform == Device.Android ? 95.0 : 80.0
            };
            Grid.SetRow(listViewIndexes, 1);
            listViewIndexes.SetBinding(ItemsView.ItemsSourceProperty, new Binding { Path = "IndexWatchList" });
            listViewIndexes.SetBinding(StructuredItemsView.FooterProperty, new Binding { Path = "." });
            listViewIndexes.ItemTemplate = new DataTemplate(new IndexItemTemplate { root = this, parentValues = new object[] { this } }.LoadDataTemplate);
            listViewIndexes.FooterTemplate = new DataTemplate(LoadIndexDetailTemplate);
            gridContent.Children.Add(listViewIndexes);

            var MainLayout1 = new StackLayout
            {
                Spacing = 0.0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(0.0),
                Padding = new Thickness(0.0)
            };
            Grid.SetRow(MainLayout1, 2);
            MainLayout1.Children.Add(new LineView());

            var watchlistHeader = new StackLayout
            {
                Margin = new Thickness(13.0, 8.0, 13.0, 0.0),
                HeightRequest = 30.0,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center
            };
            var watchlistHeaderLabelStyle = new Style(typeof(Label));
            watchlistHeaderLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["FontFamilyRegular"] });
            watchlistHeader.Resources.Add(watchlistHeaderLabelStyle);

            var lbWatchlistTitle = new Label
            {
                FontSize = 16.0,
                TextColor = (Color)Application.Current.Resources["ColorTextBlackGray"],
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var watchlistChangeTap = new TapGestureRecognizer();
            watchlistChangeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "WatchlistChangeCommand" });
            watchlistChangeTap.Tapped += TapGestureRecognizer_OnTapped;
            lbWatchlistTitle.GestureRecognizers.Add(watchlistChangeTap);
            var watchlistTitleText = new FormattedString();
            watchlistTitleText.Spans.Add(new Span { Text = Translate("1126") });
            watchlistTitleText.Spans.Add(new Span { Text = " " });
            var currentListSpan = new Span();
            currentListSpan.SetBinding(Span.TextProperty, new Binding { Mode = BindingMode.OneWay, Path = "CurrentTemplateCodeList.Title" });
            watchlistTitleText.Spans.Add(currentListSpan);
            lbWatchlistTitle.FormattedText = watchlistTitleText;
            watchlistHeader.Children.Add(lbWatchlistTitle);

            var sfPopupLayout = new SfPopupLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 20.0
            };
            var stackDownLayout = new StackLayout { WidthRequest = 20.0 };
            var stackDownTap = new TapGestureRecognizer();
            stackDownTap.Tapped += TapGestureRecognizer_OnTapped;
            stackDownLayout.GestureRecognizers.Add(stackDownTap);
            var arrowDownLabel = new Label
            {
                FontSize = Device.RuntimePlatform == Device.Android ? 19.0 : 18.0,
                Text = "▼",
                TextColor = Color.Black,
                Margin = Device.RuntimePlatform == Device.iOS ? new Thickness(0.0, 5.0, 0.0, 0.0) : new Thickness(0.0)
            };
            stackDownLayout.Children.Add(arrowDownLabel);
            sfPopupLayout.Content = stackDownLayout;
            var popView = new PopupView
            {
                AutoSizeMode = AutoSizeMode.Height,
                WidthRequest = 100.0,
                ShowFooter = false,
                ShowHeader = false,
                AnimationMode = Syncfusion.XForms.PopupLayout.AnimationMode.None
            };
            popView.PopupStyle = new PopupStyle
            {
                OverlayColor = Color.Transparent,
                OverlayOpacity = 0.0,
                CornerRadius = 0
            };
            popView.ContentTemplate = new DataTemplate(LoadWatchlistTemplate);
            sfPopupLayout.PopupView = popView;
            watchlistHeader.Children.Add(sfPopupLayout);

            var StackMoreWatchList = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            var watchlistDetailTap = new TapGestureRecognizer();
            watchlistDetailTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding { Path = "WatchlistDetailCommand" });
            StackMoreWatchList.GestureRecognizers.Add(watchlistDetailTap);
            var ImageButtonWatchList = new SvgCachedImage
            {
                Margin = new Thickness(16.0, 8.0, 0.0, 8.0),
                Aspect = Aspect.AspectFit,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_arrow_right_black.svg"),
                WidthRequest = 18.0
            };
            StackMoreWatchList.Children.Add(ImageButtonWatchList);
            watchlistHeader.Children.Add(StackMoreWatchList);
            MainLayout1.Children.Add(watchlistHeader);

            var watchlistColumns = new Grid
            {
                Margin = new Thickness(0.0),
                Padding = new Thickness(13.0, 5.0, 13.0, 0.0),
                ColumnSpacing = 10.0,
                HeightRequest = Device.RuntimePlatform == Device.Android ? 50.0 : 30.0
            };
            watchlistColumns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.2, GridUnitType.Star) });
            watchlistColumns.ColumnDefinitions.Add(new ColumnDefinition());
            watchlistColumns.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.8, GridUnitType.Star) });
            watchlistColumns.ColumnDefinitions.Add(new ColumnDefinition());

            var columnLabelStyle = new Style(typeof(Label));
            columnLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = Application.Current.Resources["FontFamilyRegular"] });
            columnLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15.0 });
            columnLabelStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.End });
            columnLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.Center });
            columnLabelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0.0) });
            columnLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            columnLabelStyle.Setters.Add(new Setter { Property = Label.MaxLinesProperty, Value = 1 });
            var columnResources = new ResourceDictionary();
            columnResources.Add(columnLabelStyle);
            watchlistColumns.Resources = columnResources;

            var lbColumnCode = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, Text = Translate("1111") };
            Grid.SetColumn(lbColumnCode, 0);
            watchlistColumns.Children.Add(lbColumnCode);
            var lbColumnPrice = new Label { Text = Translate("1112") };
            Grid.SetColumn(lbColumnPrice, 1);
            watchlistColumns.Children.Add(lbColumnPrice);
            var lbColumnChange = new Label { Text = Translate("1113") };
            Grid.SetColumn(lbColumnChange, 2);
            watchlistColumns.Children.Add(lbColumnChange);
            var lbColumnVolume = new Label { Text = Translate("1114") };
            Grid.SetColumn(lbColumnVolume, 3);
            watchlistColumns.Children.Add(lbColumnVolume);
            MainLayout1.Children.Add(watchlistColumns);

            var StackMoreWatchList_Line = new BoxView
            {
                Margin = new Thickness(13.0, 5.0, 0.0, 0.0),
                HeightRequest = 1.0,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Color = new Color(0.8666666746139526, 0.8666666746139526, 0.8666666746139526, 1.0)
            };
            MainLayout1.Children.Add(StackMoreWatchList_Line);

            var listViewWatchlist = new Syncfusion.ListView.XForms.SfListView
            {
                Margin = new Thickness(0.0),
                SelectionBackgroundColor = Color.LightGray,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Single,
                IsScrollBarVisible = false
            };
            listViewWatchlist.SetBinding(Syncfusion.ListView.XForms.SfListView.ItemsSourceProperty, new Binding { Path = "StockWatchList" });
            listViewWatchlist.SetBinding(Syncfusion.ListView.XForms.SfListView.SelectedItemProperty, new Binding { Mode = BindingMode.TwoWay, Path = "SelectStockPriceItem" });
            listViewWatchlist.ItemTemplate = new DataTemplate(CreateWatchListItemCell);
            MainLayout1.Children.Add(listViewWatchlist);

            gridContent.Children.Add(MainLayout1);
            mainLayout.Children.Add(gridContent);
            Content = mainLayout;

            AnimationView = AnimationBell;
            Badge = countBadge;
            MoneyBarVisibilityChangeButton = btnExpanded;
            MainLayout = mainLayout;
            ExpanderMoney = expanderMoney;
            ListViewIndexes = listViewIndexes;
            lbTitle = lbWatchlistTitle;
            popupLayout = sfPopupLayout;
            stackDown = stackDownLayout;
            ListViewWatchlist = listViewWatchlist;
            // The row templates find the lists' binding context by these names.
            var nameScope = new NameScope();
            NameScope.SetNameScope(this, nameScope);
            ((INameScope)nameScope).RegisterName("ListViewIndexes", listViewIndexes);
            ((INameScope)nameScope).RegisterName("ListViewWatchlist", listViewWatchlist);
        }

        /// <summary>
        /// The watch-list title and its arrow open and close the list chooser.
        /// </summary>
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // Both taps share this handler, so the second tap closes the popup instead of showing
            // it again.
            if (popupLayout.IsOpen)
            {
                popupLayout.IsOpen = false;
            }
            else
            {
                popupLayout.ShowRelativeToView(stackDown, RelativePosition.AlignTop, 0, 0);
            }
        }

        /// <summary>
        /// A list picked in the chooser closes it; the row's command switches the list.
        /// </summary>
        private void LabelItem_Tapped(object sender, EventArgs e)
        {
            popupLayout.IsOpen = false;
        }

        /// <summary>
        /// A watch-list cell whose price changes flashes its background.
        /// </summary>
        private void WatchList_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Passes the cell's event to the shared helper, with the remaining arguments fixed
            // here.
            BackgroundColorChangerHelper.SetBackgroundColorChange(sender, e, null, false);
        }
    }
}
