/*
 * Builds the exchange-index page's visual tree in code rather than XAML: a bold custom title view,
 * a red banner with a reload icon that shows when stock data is lost, and a two-tab SfTabView with
 * one list per exchange. Each tab stacks a header grid of sortable column pairs above its
 * ListView, and the visibility flags, commands, items and selected tab all bind by name to the
 * page's BindingContext. Static helpers build the tab items, header styles and columns, turn
 * translation keys into text, and look up application resources, giving null for a missing key.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Linq;
using GalraVo.Helpers;
using GalraVo.Models;
using Microsoft.AppCenter.Analytics;
using Syncfusion.XForms.TabView;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Info.Index
{
    public partial class IndexesPage : ContentPage
    {
        /// <summary>
        /// Both list fields are only assigned inside InitializeComponent, so they are null until it
        /// has run.
        /// </summary>
        private ListView HSXListView;
        private ListView HNXListView;

        /// <summary>
        /// Sets the page Content at the very end, after both tabs are filled. The banner's
        /// visibility and its tap command bind to the view model, and the tab index binds two-way
        /// so swiping updates SelectPage.
        /// </summary>
        private void InitializeComponent()
        {
            var titleLabel = new Label
            {
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Start,
                MaxLines = 1,
                FontAttributes = FontAttributes.Bold,
                Text = Translate("1124"),
                TextColor = Color.White
            };
            titleLabel.SetValue(Label.FontFamilyProperty, GetResource("FontHelvBold"));
            titleLabel.SetValue(Label.FontSizeProperty, GetResource("FontSizeNavigationBar"));
            NavigationPage.SetTitleView(this, new ContentView { BackgroundColor = Color.Transparent, Content = titleLabel });

            var rootLayout = new StackLayout();

            var reloadIcon = new Span { FontFamily = "FontAwesomeSolid", FontSize = 15, Text = "\uF2F1" };
            reloadIcon.SetValue(Span.TextColorProperty, GetResource("ColorFENNEVOBlue"));
            var lossDataLabel = new Label
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0, 5),
                BackgroundColor = Color.FromRgb(230, 230, 230),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.WordWrap,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalTextAlignment = TextAlignment.Center,
                FormattedText = new FormattedString
                {
                    Spans =
                    {
                        new Span { FontSize = 12, Text = Translate("1429"), TextColor = Color.Red },
                        new Span { Text = "  " },
                        reloadIcon
                    }
                }
            };
            lossDataLabel.SetBinding(VisualElement.IsVisibleProperty, "IsLossDataStock");
            var reloadTap = new TapGestureRecognizer();
            reloadTap.SetBinding(TapGestureRecognizer.CommandProperty, "ReloadDataCommand");
            lossDataLabel.GestureRecognizers.Add(reloadTap);
            rootLayout.Children.Add(lossDataLabel);

            var indicatorSettings = new SelectionIndicatorSettings
            {
                Position = SelectionIndicatorPosition.Bottom,
                StrokeThickness = 2
            };
            indicatorSettings.SetValue(SelectionIndicatorSettings.ColorProperty, GetResource("ColorFENNEVOGreen"));
            var tabView = new SfTabView
            {
                VisibleHeaderCount = 2,
                EnableSwiping = true,
                BackgroundColor = Color.White,
                SelectionIndicatorSettings = indicatorSettings
            };
            tabView.SetBinding(SfTabView.SelectedIndexProperty, "SelectPage", BindingMode.TwoWay);

            var hsxTab = CreateTabItem("HSX");
            var hsxContent = new StackLayout();
            hsxContent.Children.Add(CreateHsxHeader());
            HSXListView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                SelectionMode = ListViewSelectionMode.Single,
                SeparatorVisibility = SeparatorVisibility.None,
                BackgroundColor = Color.White,
                Footer = new Label()
            };
            HSXListView.SetBinding(ListView.ItemsSourceProperty, "HsxData", BindingMode.OneWay);
            HSXListView.ItemTemplate = new DataTemplate(CreateHsxIndexItemCell);
            hsxContent.Children.Add(HSXListView);
            hsxTab.Content = hsxContent;
            tabView.Items.Add(hsxTab);

            var hnxTab = CreateTabItem("HNX");
            var hnxContent = new StackLayout();
            hnxContent.Children.Add(CreateHnxHeader());
            HNXListView = new ListView(ListViewCachingStrategy.RecycleElementAndDataTemplate)
            {
                SeparatorVisibility = SeparatorVisibility.None,
                SelectionMode = ListViewSelectionMode.Single,
                BackgroundColor = Color.White,
                Footer = new Label()
            };
            HNXListView.SetBinding(ListView.ItemsSourceProperty, "HnxData");
            HNXListView.SetBinding(ListView.SelectedItemProperty, "IndexCode");
            HNXListView.ItemTemplate = new DataTemplate(CreateHnxIndexItemCell);
            hnxContent.Children.Add(HNXListView);
            hnxTab.Content = hnxContent;
            tabView.Items.Add(hnxTab);

            rootLayout.Children.Add(tabView);
            Content = rootLayout;
        }

        /// <summary>
        /// Font size is fixed at 15, while colours and font family come from application resources
        /// and stay null when a key is missing.
        /// </summary>
        private static SfTabItem CreateTabItem(string title)
        {
            var tabItem = new SfTabItem { Title = title, TitleFontSize = 15 };
            tabItem.SetValue(SfTabItem.TitleFontColorProperty, GetResource("ColorTextNews"));
            tabItem.SetValue(SfTabItem.SelectionColorProperty, GetResource("ColorFENNEVOGreen"));
            tabItem.SetValue(SfTabItem.TitleFontFamilyProperty, GetResource("SfFontHelvBold"));
            return tabItem;
        }

        private static Grid CreateHsxHeader()
        {
            var header = new Grid
            {
                Padding = new Thickness(8, 8, 8, 0),
                ColumnSpacing = 0,
                BackgroundColor = Color.FromRgb(229, 229, 229)
            };
            // Star weights 1 : 1.1 : 1.4 : 1.6 : 0.4 add up to 5.5, so column 3 gets 1.6 / 5.5,
            // about 29%, of the width left after the 8-unit side paddings.
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.6, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            // The style has no key, so it applies implicitly to every Label in this header.
            // Passing true also gives each label a height of 40.
            header.Resources = new ResourceDictionary { CreateHeaderLabelStyle(true) };

            header.Children.Add(CreateTitleColumn(0, "1125", new Thickness(0), false));
            header.Children.Add(CreateTitleColumn(1, "1106", new Thickness(0), true));
            // Columns 2 and 3 each hold two overlapping sort columns. The view model's visibility
            // flags decide which one of a pair shows, and both columns of a pair raise the same
            // command.
            header.Children.Add(CreateSortColumn(2, "ChangeHSXIsVisible", "ChangeHSXTabCommand", "1113", new Thickness(0)));
            header.Children.Add(CreateSortColumn(2, "ChangePctHSXIsVisible", "ChangeHSXTabCommand", "1127", new Thickness(0)));
            header.Children.Add(CreateSortColumn(3, "QuantityHSXIsVisible", "QuantityHSXTabCommand", "1114", new Thickness(0, 0, 0, 2)));
            header.Children.Add(CreateSortColumn(3, "ValueHSXIsVisible", "QuantityHSXTabCommand", "1128", new Thickness(0, 0, 0, 2)));

            // The empty image only occupies the narrow last column so that it stays reserved.
            var spacer = new Image();
            Grid.SetColumn(spacer, 4);
            header.Children.Add(spacer);
            return header;
        }

        /// <summary>
        /// Same shape as the HSX header, but with even padding of 8, different column weights, no
        /// fixed label height, and bottom padding of 2 on every column.
        /// </summary>
        private static Grid CreateHnxHeader()
        {
            var header = new Grid
            {
                Padding = new Thickness(8),
                BackgroundColor = Color.FromRgb(229, 229, 229),
                ColumnSpacing = 0
            };
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.5, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.9, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.3, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1.4, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(0.4, GridUnitType.Star) });
            header.Resources = new ResourceDictionary { CreateHeaderLabelStyle(false) };

            header.Children.Add(CreateTitleColumn(0, "1125", new Thickness(0, 0, 0, 2), false));
            header.Children.Add(CreateTitleColumn(1, "1106", new Thickness(0, 0, 0, 2), true));
            var changeColumn = CreateSortColumn(2, "ChangeHNXIsVisible", "ChangeHNXTabCommand", "1113", new Thickness(0, 0, 0, 2));
            // Only this sort column is vertically centred; its pair keeps the default options.
            changeColumn.VerticalOptions = LayoutOptions.Center;
            header.Children.Add(changeColumn);
            header.Children.Add(CreateSortColumn(2, "ChangePctHNXIsVisible", "ChangeHNXTabCommand", "1127", new Thickness(0, 0, 0, 2)));
            header.Children.Add(CreateSortColumn(3, "QuantityHNXIsVisible", "QuantityHNXTabCommand", "1114", new Thickness(0, 0, 0, 2)));
            header.Children.Add(CreateSortColumn(3, "ValueHNXIsVisible", "QuantityHNXTabCommand", "1128", new Thickness(0, 0, 0, 2)));

            var spacer = new Image();
            Grid.SetColumn(spacer, 4);
            header.Children.Add(spacer);
            return header;
        }

        /// <summary>
        /// The font size is set to 15 for iOS and Android only. When fixedHeight is true, a height
        /// request of 40 is added.
        /// </summary>
        private static Style CreateHeaderLabelStyle(bool fixedHeight)
        {
            var style = new Style(typeof(Label));
            var fontSize = new OnPlatform<double>();
            fontSize.Platforms.Add(new On { Platform = new List<string> { Device.iOS, Device.Android }, Value = 15d });
            style.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = fontSize });
            style.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            style.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = GetResource("FontFamilyRegular") });
            style.Setters.Add(new Setter { Property = Label.MaxLinesProperty, Value = 1 });
            if (fixedHeight)
            {
                style.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 40d });
            }
            return style;
        }

        /// <summary>
        /// The 8-unit blank label on top matches the 8-unit arrow image in the sort columns, so the
        /// title text lines up with their labels.
        /// </summary>
        private static StackLayout CreateTitleColumn(int column, string textKey, Thickness padding, bool alignEnd)
        {
            var text = new Label { Text = Translate(textKey) };
            if (alignEnd)
            {
                text.HorizontalOptions = LayoutOptions.End;
            }
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = padding,
                Spacing = 0
            };
            Grid.SetColumn(stack, column);
            stack.Children.Add(new Label { Text = " ", HeightRequest = 8 });
            stack.Children.Add(text);
            return stack;
        }

        private static StackLayout CreateSortColumn(int column, string visibleBinding, string commandBinding, string textKey, Thickness padding)
        {
            var stack = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                Padding = padding,
                Spacing = 0
            };
            Grid.SetColumn(stack, column);
            // The visibility binding is two-way, so the named view-model property both drives and
            // receives this column's IsVisible.
            stack.SetBinding(VisualElement.IsVisibleProperty, visibleBinding, BindingMode.TwoWay);
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, commandBinding);
            stack.GestureRecognizers.Add(tap);
            // The arrow image and the label are both end-aligned, so they sit at the right edge of
            // the column.
            stack.Children.Add(new Image
            {
                Source = "ic_watchlist_change.png",
                HorizontalOptions = LayoutOptions.End,
                HeightRequest = 8
            });
            stack.Children.Add(new Label { Text = Translate(textKey), HorizontalOptions = LayoutOptions.End });
            return stack;
        }

        private static string Translate(string key)
        {
            // Calls the markup extension directly with a null service provider, so each key is
            // resolved once, when the layout is built.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static object GetResource(string key)
        {
            object value;
            // Returns null for a missing key, and callers pass that null straight into SetValue or
            // Setter.
            return Application.Current.Resources.TryGetValue(key, out value) ? value : null;
        }
    }
}
