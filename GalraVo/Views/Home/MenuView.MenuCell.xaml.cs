/*
 * Builds the cell template for an expandable menu list in code rather than XAML. CreateMenuCell
 * stacks a header row (icon, title, state icon) above a sub-menu panel, and CreateSubMenuItem
 * supplies the panel's six rows. Every binding resolves by property name against the row's binding
 * context, except each sub-item's tap command, which comes from the binding context of Page. A
 * sub-item shows only when both the row's Expanded and that item's own IsShowSub_ flag are true.
 */
using System;
using System.Collections.Generic;
using FFImageLoading.Cache;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Home
{
    public partial class MenuView : ContentView
    {
        /// <summary>
        /// The header splits into a left title group (StartAndExpand) and a right state group
        /// (EndAndExpand), which pushes the state icon to the far edge.
        /// </summary>
        private ViewCell CreateMenuCell()
        {
            var menu = new StackLayout
            {
                StyleId = "Menu",
                Orientation = StackOrientation.Vertical
            };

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

            var titleLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };

            var icon = new SvgCachedImage
            {
                Aspect = Aspect.Fill,
                CacheType = CacheType.Memory,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 30
            };
            // The image source comes from the row's Icon property, and CacheType.Memory keeps
            // decoded images in memory only.
            icon.SetBinding(SvgCachedImage.SourceProperty, "Icon");
            titleLayout.Children.Add(icon);

            var title = new Label
            {
                Margin = new Thickness(5, 0, 0, 0),
                FontSize = 16,
                MaxLines = 1,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            title.SetBinding(Label.TextProperty, "TitleTab");
            titleLayout.Children.Add(title);
            header.Children.Add(titleLayout);

            var stateLayout = new StackLayout
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.EndAndExpand
            };

            // The state icon's right inset differs by platform: 17 on iOS and 16 on Android. Any
            // other platform falls back to the OnPlatform default.
            var stateMargin = new OnPlatform<Thickness>();
            stateMargin.Platforms.Add(new On { Platform = new List<string> { Device.iOS }, Value = new Thickness(0, 0, 17, 0) });
            stateMargin.Platforms.Add(new On { Platform = new List<string> { Device.Android }, Value = new Thickness(0, 0, 16, 0) });

            var stateIcon = new SvgCachedImage
            {
                HeightRequest = 15,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 15,
                Margin = stateMargin
            };
            stateIcon.SetBinding(SvgCachedImage.SourceProperty, "StateIcon");
            stateLayout.Children.Add(stateIcon);
            header.Children.Add(stateLayout);
            menu.Children.Add(header);

            var subMenus = new StackLayout
            {
                Margin = new Thickness(70, 0, 0, 0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            // When Expanded is false the whole panel hides, whatever the per-item flags say.
            subMenus.SetBinding(VisualElement.IsVisibleProperty, "Expanded");

            // Exactly six slots are always created, and rows with fewer sub-menus hide the extra
            // slots through IsShowSub_n. Starting at 1 makes the names match SubMenu_1 through
            // SubMenu_6.
            for (int index = 1; index <= 6; index++)
            {
                subMenus.Children.Add(CreateSubMenuItem(index));
            }
            menu.Children.Add(subMenus);

            return new ViewCell { View = menu };
        }

        private View CreateSubMenuItem(int index)
        {
            var item = new StackLayout { HeightRequest = 40 };
            // For example, index 3 binds to IsShowSub_3 on the row's context.
            item.SetBinding(VisualElement.IsVisibleProperty, new Binding("IsShowSub_" + index, BindingMode.OneWay));

            var tap = new TapGestureRecognizer();
            // The command is read from Page's binding context rather than the row, so one shared
            // command serves every row. The parameter is the row's own SubMenu_n object, which
            // tells that command which item was tapped.
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BindingContext.ExpandMenuCommand", source: Page));
            tap.SetBinding(TapGestureRecognizer.CommandParameterProperty, "SubMenu_" + index);
            item.GestureRecognizers.Add(tap);

            var label = new Label
            {
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // The text is the TitleItem of the same SubMenu_n object that is passed as the tap
            // parameter.
            label.SetBinding(Label.TextProperty, "SubMenu_" + index + ".TitleItem");
            item.Children.Add(label);

            return item;
        }
    }
}
