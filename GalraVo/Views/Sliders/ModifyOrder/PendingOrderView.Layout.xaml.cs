/*
 * Builds the pending-order panel in code: a 70-unit top row with a position link, a cancel-all
 * button and a four-column header, above a list of pending orders. Shared styles and two row
 * templates go into the view's resources, and a selector holding both templates serves as the
 * list's item template. The list binds its items and its two-way selection to the view model's
 * pending-order members, while the icon and button bind to commands.
 */
using GalraVo.Helpers;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.ModifyOrder
{
    public partial class PendingOrderView : ContentView
    {
        private void InitializeComponent()
        {
            // The rows reach the view model's commands through the view, registered as "Page".
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("Page", this);
            if (StyleId == null)
                StyleId = "Page";
            Page = this;

            var resources = new ResourceDictionary();

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = AppResource("FontFamilyRegular") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = AppResource("FontSizeSmall") });
            resources.Add(labelStyle);

            var buttonStyle = new Style(typeof(Button));
            buttonStyle.Setters.Add(new Setter { Property = Button.FontFamilyProperty, Value = AppResource("FontFamilyRegular") });
            buttonStyle.Setters.Add(new Setter { Property = Button.FontSizeProperty, Value = OnPlatformValue(12d, 11d) });
            resources.Add(buttonStyle);

            // A sell row (CreatePendingOrderCell) and a buy row (BuyOrderRowTemplate) of a pending
            // order.
            var sellTemplate = new DataTemplate(CreatePendingOrderCell);
            resources.Add("sellTemplate", sellTemplate);

            var buyTemplate = new DataTemplate();
            ((Xamarin.Forms.Internals.IDataTemplate)buyTemplate).LoadTemplate = new BuyOrderRowTemplate
            {
                parentValues = new object[] { buyTemplate, resources, this },
                root = this
            }.LoadDataTemplate;
            resources.Add("buyTemplate", buyTemplate);

            var positionTemplateSelector = new PositionTemplateSelector
            {
                BuyTemplate = buyTemplate,
                SellTemplate = sellTemplate
            };
            resources.Add("positionTemplateSelector", positionTemplateSelector);

            Resources = resources;

            var rootGrid = new Grid
            {
                Margin = new Thickness(0, 0, 0, 30),
                RowSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(70) });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var topPanel = new StackLayout { Spacing = 0 };
            Grid.SetRow(topPanel, 0);

            var actionGrid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 10),
                Padding = new Thickness(0),
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            actionGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var positionLink = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(positionLink, 0);

            var positionLabel = new Label
            {
                FontFamily = (string)AppResource("FontFamilyRegular"),
                FontSize = OnPlatformValue(14d, 15d),
                HorizontalOptions = LayoutOptions.Start,
                Text = Translate("1234"),
                TextColor = (Color)AppResource("ColorFENNEVOBlue"),
                VerticalOptions = LayoutOptions.Center
            };
            positionLink.Children.Add(positionLabel);

            var positionIcon = new SvgCachedImage
            {
                HeightRequest = 20,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_change_password_blue.svg"),
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            var positionTap = new TapGestureRecognizer();
            positionTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("GetListPositionCommand"));
            positionIcon.GestureRecognizers.Add(positionTap);
            positionLink.Children.Add(positionIcon);

            actionGrid.Children.Add(positionLink);

            var cancelAllButton = new Button
            {
                Padding = new Thickness(5, 3, 5, 3),
                BackgroundColor = Color.White,
                BorderColor = (Color)AppResource("ColorFENNEVOBlue"),
                BorderWidth = 1,
                CornerRadius = 10,
                FontFamily = (string)AppResource("FontFamilyRegular"),
                FontSize = OnPlatformValue(12d, 12d),
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = Translate("1193"),
                TextColor = (Color)AppResource("ColorFENNEVOBlue"),
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetColumn(cancelAllButton, 1);
            cancelAllButton.SetBinding(Button.CommandProperty, new Binding("NavigationCancelAllOrderCommand"));
            actionGrid.Children.Add(cancelAllButton);

            topPanel.Children.Add(actionGrid);

            var headerGrid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = (Color)AppResource("ColorFENNEVOHeaderLightGray"),
                ColumnSpacing = 0,
                HeightRequest = 40,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.4, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.6, GridUnitType.Star) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(8, GridUnitType.Star) });

            headerGrid.Children.Add(CreateHeaderCell(0, "1089", LayoutOptions.CenterAndExpand, false, true));
            headerGrid.Children.Add(CreateHeaderCell(1, "1156", LayoutOptions.EndAndExpand, true, true));
            headerGrid.Children.Add(CreateHeaderCell(2, "1106", LayoutOptions.EndAndExpand, true, true));
            headerGrid.Children.Add(CreateHeaderCell(3, "1177", LayoutOptions.CenterAndExpand, false, false));

            topPanel.Children.Add(headerGrid);
            rootGrid.Children.Add(topPanel);

            var orderList = new ListView
            {
                Margin = new Thickness(10, 0, 10, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemTemplate = positionTemplateSelector,
                RowHeight = 40,
                SeparatorColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Default
            };
            Grid.SetRow(orderList, 1);
            orderList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("PendingOrderVM.ListPendingOrder"));
            orderList.SetBinding(ListView.SelectedItemProperty, new Binding("PendingOrderVM.SelectedItem", BindingMode.TwoWay));
            rootGrid.Children.Add(orderList);

            Content = rootGrid;
        }

        /// <summary>
        /// Columns 1 and 2 get both the right margin and the separator; column 0 gets only the
        /// separator, and column 3 gets neither.
        /// </summary>
        private StackLayout CreateHeaderCell(int column, string textKey, LayoutOptions labelOptions, bool withMargin, bool withSeparator)
        {
            var cell = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetColumn(cell, column);

            var label = new Label
            {
                HorizontalOptions = labelOptions,
                Text = Translate(textKey),
                TextColor = (Color)AppResource("ColorTextBlackGray"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            // The margin keeps the end-aligned label clear of the separator.
            if (withMargin)
            {
                label.Margin = OnPlatformValue(new Thickness(0, 0, 5, 0), new Thickness(0, 0, 10, 0));
            }
            cell.Children.Add(label);

            if (withSeparator)
            {
                cell.Children.Add(new BoxView
                {
                    BackgroundColor = (Color)AppResource("ColorFENNEVOLightGray"),
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 0.5
                });
            }

            return cell;
        }

        private static object AppResource(string key)
        {
            // The key must exist in the application's resources, or the dictionary indexer throws.
            return Application.Current.Resources[key];
        }

        private static string Translate(string key)
        {
            // The extension is called with a null service provider, and its result is cast to
            // string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static T OnPlatformValue<T>(T iOS, T android)
        {
            switch (Device.RuntimePlatform)
            {
                case Device.iOS:
                    return iOS;
                case Device.Android:
                    return android;
                // On other platforms, numeric values fall back to 0 and a Thickness falls back to
                // zero on all sides.
                default:
                    return default(T);
            }
        }
    }
}
