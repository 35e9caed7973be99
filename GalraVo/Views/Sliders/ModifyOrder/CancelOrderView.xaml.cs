/*
 * Builds a cancel-order panel entirely in code: a header with title, close icon and column
 * headings, a recycled list of pending orders whose rows a selector picks as buy or sell, and a
 * cancel button, all bound to the inherited context.
 */
using GalraVo.Helpers;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace GalraVo.Views.Sliders.ModifyOrder
{
    public partial class CancelOrderView : ContentView
    {
        // The view itself under its name "Page" (the .xaml, which would generate it, holds only
        // that name and is not built: the layout is built below).
        private ContentView Page;

        /// <summary>
        /// Clears the selection, so a tapped row does not stay highlighted and can be tapped again.
        /// </summary>
        private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clearing the selection raises ItemSelected again with a null item, and the null
            // check stops that second call.
            if (sender is ListView listView && e.SelectedItem != null)
                listView.SelectedItem = null;
        }

        /// <summary>
        /// Registers "Page" before the templates are built, because they receive this view as their
        /// root.
        /// </summary>
        private void InitializeComponent()
        {
            object AppResource(string key) => Application.Current.Resources[key];
            string Translate(string key) => (string)new TranslateExtension { Text = key }.ProvideValue(null);

            double smallFontSize = Device.RuntimePlatform == Device.iOS
                ? 13d
                : Device.GetNamedSize(NamedSize.Small, typeof(Label));

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Page", this);
            if (StyleId == null)
                StyleId = "Page";
            Page = this;

            // Resources
            var resources = new ResourceDictionary();
            Resources = resources;

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = AppResource("FontFamilyRegular") });
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = smallFontSize });
            resources.Add(labelStyle);

            // A sell row (OrderRowTemplate) and a buy row (LoadOrderItemCell) of a pending order.
            var sellTemplate = new DataTemplate();
            ((IDataTemplate)sellTemplate).LoadTemplate = new OrderRowTemplate
            {
                parentValues = new object[] { sellTemplate, resources, this },
                root = this
            }.LoadDataTemplate;
            resources.Add("sellTemplate", sellTemplate);

            var buyTemplate = new DataTemplate(LoadOrderItemCell);
            resources.Add("buyTemplate", buyTemplate);

            var positionTemplateSelector = new PositionTemplateSelector
            {
                BuyTemplate = buyTemplate,
                SellTemplate = sellTemplate
            };
            resources.Add("positionTemplateSelector", positionTemplateSelector);

            // Root layout
            var rootStack = new StackLayout
            {
                Margin = new Thickness(0, 0, 0, 10),
                Spacing = 0
            };

            var mainGrid = new Grid
            {
                RowSpacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var headerRow = new RowDefinition();
            headerRow.SetBinding(RowDefinition.HeightProperty, new Binding("PendingOrderVM.HeightOfHeaderCancelOrderView"));
            mainGrid.RowDefinitions.Add(headerRow);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(60) });

            // Header
            var headerStack = new StackLayout
            {
                Margin = new Thickness(0),
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(headerStack, 0);

            var titleGrid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 10),
                Padding = new Thickness(0),
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            titleGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) });

            var titleStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            Grid.SetColumn(titleStack, 0);
            Grid.SetColumnSpan(titleStack, 2);

            var titleLabel = new Label
            {
                FontFamily = (string)AppResource("FontHelvBold"),
                FontSize = (double)AppResource("FontSizeNavigationBar"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1196"),
                TextColor = (Color)AppResource("ColorFENNEVOBlue"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            titleStack.Children.Add(titleLabel);
            titleGrid.Children.Add(titleStack);

            var closeImage = new SvgCachedImage
            {
                BackgroundColor = Color.White,
                HeightRequest = 20,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.Center,
                WidthRequest = 20
            };
            Grid.SetColumn(closeImage, 1);
            closeImage.SetValue(FFImageLoading.Forms.CachedImage.SourceProperty,
                new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_delete.svg"));
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding("BackCommand"));
            closeImage.GestureRecognizers.Add(closeTap);
            titleGrid.Children.Add(closeImage);

            headerStack.Children.Add(titleGrid);

            var conditionTypeLabel = new Label
            {
                Margin = new Thickness(0, 0, 0, 10),
                BackgroundColor = Color.Transparent,
                FontFamily = (string)AppResource("FontHelvBold"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                MaxLines = 1,
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            conditionTypeLabel.SetBinding(VisualElement.IsVisibleProperty, new Binding("PendingOrderVM.IsShowConditionType"));
            conditionTypeLabel.SetBinding(Label.TextProperty, new Binding("PendingOrderVM.ConditionTypeValue"));
            headerStack.Children.Add(conditionTypeLabel);

            // Column headings
            var columnsGrid = new Grid
            {
                Margin = new Thickness(10, 0, 10, 0),
                BackgroundColor = (Color)AppResource("ColorFENNEVOHeaderLightGray"),
                ColumnSpacing = 0,
                HeightRequest = 35,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            columnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) });
            columnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(6, GridUnitType.Star) });
            columnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(2.3, GridUnitType.Star) });
            columnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(3.7, GridUnitType.Star) });
            columnsGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(7, GridUnitType.Star) });

            var columnLabelStyle = new Style(typeof(Label));
            columnLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = AppResource("FontFamilyRegular") });
            columnsGrid.Resources.Add(columnLabelStyle);

            // Column 0
            var column0Stack = CreateColumnStack(0);
            column0Stack.Children.Add(new Label
            {
                FontSize = smallFontSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1103"),
                TextColor = (Color)AppResource("ColorTextBlackGray"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            column0Stack.Children.Add(CreateSeparator((Color)AppResource("ColorFENNEVOLightGray")));
            columnsGrid.Children.Add(column0Stack);

            // Column 1
            var column1Stack = CreateColumnStack(1);
            column1Stack.Children.Add(new Label
            {
                FontSize = smallFontSize,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = Translate("1089"),
                TextColor = (Color)AppResource("ColorTextBlackGray"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new OnPlatform<Thickness>
                {
                    Android = new Thickness(0, 0, 10, 0),
                    iOS = new Thickness(0, 0, 5, 0)
                }
            });
            column1Stack.Children.Add(CreateSeparator((Color)AppResource("ColorFENNEVOLightGray")));
            columnsGrid.Children.Add(column1Stack);

            // Column 2
            var column2Stack = CreateColumnStack(2);
            column2Stack.Children.Add(new Label
            {
                FontSize = smallFontSize,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = Translate("1156"),
                TextColor = (Color)AppResource("ColorTextBlackGray"),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                Margin = new OnPlatform<Thickness>
                {
                    Android = new Thickness(0, 0, 5, 0),
                    iOS = new Thickness(0, 0, 5, 0)
                }
            });
            column2Stack.Children.Add(CreateSeparator((Color)AppResource("ColorFENNEVOLightGray")));
            columnsGrid.Children.Add(column2Stack);

            // Column 3
            var column3Stack = CreateColumnStack(3);
            column3Stack.Children.Add(new Label
            {
                FontSize = smallFontSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1106"),
                TextColor = (Color)AppResource("ColorTextBlackGray"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            column3Stack.Children.Add(CreateSeparator((Color)AppResource("ColorFENNEVOLightGray")));
            columnsGrid.Children.Add(column3Stack);

            // Column 4
            var column4Stack = CreateColumnStack(4);
            column4Stack.Children.Add(new Label
            {
                FontSize = smallFontSize,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1100"),
                TextColor = (Color)AppResource("ColorTextBlackGray"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            });
            columnsGrid.Children.Add(column4Stack);

            headerStack.Children.Add(columnsGrid);
            mainGrid.Children.Add(headerStack);

            // Pending orders
            var ordersList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                Margin = new Thickness(10, 0, 10, 0),
                ItemTemplate = positionTemplateSelector,
                RowHeight = Device.RuntimePlatform == Device.iOS ? 39 : 40,
                SeparatorColor = Color.White,
                SeparatorVisibility = SeparatorVisibility.None,
                VerticalOptions = LayoutOptions.FillAndExpand,
                VerticalScrollBarVisibility = ScrollBarVisibility.Default
            };
            Grid.SetRow(ordersList, 1);
            ordersList.ItemSelected += ListView_ItemSelected;
            ordersList.SetBinding(ItemsView<Cell>.ItemsSourceProperty, new Binding("PendingOrderVM.ListPendingOrder"));
            mainGrid.Children.Add(ordersList);

            // Cancel button
            var cancelButton = new Button
            {
                Margin = new Thickness(10),
                Padding = new Thickness(2),
                BackgroundColor = (Color)AppResource("ColorFENNEVOBlue"),
                CornerRadius = 20,
                FontAttributes = FontAttributes.Bold,
                FontFamily = (string)AppResource("FontHelvBold"),
                FontSize = 15,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1322"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.FillAndExpand,
                WidthRequest = 200
            };
            Grid.SetRow(cancelButton, 2);
            cancelButton.SetBinding(Button.CommandProperty, new Binding("CancelOrderCommand"));
            cancelButton.SetBinding(VisualElement.IsVisibleProperty, new Binding("PendingOrderVM.IsShowCancelButton"));
            mainGrid.Children.Add(cancelButton);

            rootStack.Children.Add(mainGrid);
            Content = rootStack;

            StackLayout CreateColumnStack(int column)
            {
                var stack = new StackLayout
                {
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    Orientation = StackOrientation.Horizontal,
                    Spacing = 0,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(stack, column);
                return stack;
            }

            BoxView CreateSeparator(Color color)
            {
                return new BoxView
                {
                    BackgroundColor = color,
                    HorizontalOptions = LayoutOptions.End,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    WidthRequest = 0.5
                };
            }
        }
    }
}
