/*
 * Builds the positions view in code: a scrolling column with a title row and close-all button,
 * column headings, a list of open positions and a list of positions available to close, with a
 * buy/sell footer below the scroll area. The lists and buttons bind by path, so their data and
 * commands come from whatever BindingContext the view is given. Open-position rows come from
 * LoadOpenPositionRow and BuySellPair, while the available list's header and rows come from
 * AvailableHeaderTemplate and PositionItemTemplate. FindResource and TranslateText read
 * application resources and translations, so those must be loaded before the view is built.
 */
using static Xamarin.Forms.Device;
using GalraVo.Views.Template;
using GalraVo.Controls;
using Xamarin.Forms;
using GalraVo.Helpers;
using Syncfusion.ListView.XForms;

namespace GalraVo.Views.AccountManagement
{
    public partial class PositionsView : ContentView
    {
        // The named elements of the layout (the .xaml, which would generate them, is not built:
        // the layout is built below).
        private StackLayout LayoutPosition;
        /// <summary>
        /// Holds the open positions bound to DataListPositions.
        /// </summary>
        private SfListView listPositions;
        /// <summary>
        /// Holds the positions available to close, and is the same list registered as "list" in the
        /// view's name scope.
        /// </summary>
        private SfListView list;

        /// <summary>
        /// Must run before anything reads LayoutPosition, listPositions or list, because those
        /// fields are assigned only here, near the end of the build.
        /// </summary>
        private void InitializeComponent()
        {
            var root = new StackLayout();
            var scroll = new CustomScrollView
            {
                Margin = new Thickness(10, 0, 0, 0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            var content = new StackLayout { Padding = new Thickness(0) };

            // Title row with the close-all button
            var titleRow = new StackLayout
            {
                Margin = new Thickness(0, 10, 10, 10),
                Orientation = StackOrientation.Horizontal
            };
            titleRow.Children.Add(new Label
            {
                FontFamily = (string)FindResource("FontFamilyRegular"),
                FontSize = RuntimePlatform == iOS ? 14 : 15,
                HorizontalOptions = LayoutOptions.Start,
                Text = TranslateText("1175"),
                TextColor = (Color)FindResource("ColorFENNEVOBlue"),
                VerticalOptions = LayoutOptions.Center
            });
            var closeAllButton = new Button
            {
                Padding = new Thickness(5, 3, 5, 3),
                BackgroundColor = Color.White,
                BorderColor = (Color)FindResource("ColorFENNEVOBlue"),
                BorderWidth = 1,
                CornerRadius = 10,
                FontFamily = (string)FindResource("FontFamilyRegular"),
                FontSize = 12,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Text = TranslateText("1176"),
                TextColor = (Color)FindResource("ColorFENNEVOBlue")
            };
            closeAllButton.SetBinding(Button.CommandProperty, "CloseAllPositionCommand");
            titleRow.Children.Add(closeAllButton);
            content.Children.Add(titleRow);

            // Column headings
            var headerGrid = new Grid
            {
                Padding = new Thickness(0),
                ColumnSpacing = 0
            };
            var gridLengthConverter = new GridLengthTypeConverter();
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString("1.4*") });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString("*") });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString("*") });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString("2*") });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLengthConverter.ConvertFromInvariantString("*") });

            var headerLabelStyle = new Style(typeof(Label));
            headerLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 13d });
            headerLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = Color.Black });
            headerLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("FontFamilyRegular") });
            headerLabelStyle.Setters.Add(new Setter { Property = View.VerticalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            var headerResources = new ResourceDictionary();
            headerResources.Add(headerLabelStyle);
            headerGrid.Resources = headerResources;

            var symbolHeader = new Label
            {
                HorizontalOptions = LayoutOptions.Start,
                Text = TranslateText("1089"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(symbolHeader, 0);
            headerGrid.Children.Add(symbolHeader);

            var secondHeader = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = TranslateText("1090")
            };
            Grid.SetColumn(secondHeader, 1);
            headerGrid.Children.Add(secondHeader);

            var thirdHeader = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = TranslateText("1091")
            };
            Grid.SetColumn(thirdHeader, 2);
            headerGrid.Children.Add(thirdHeader);

            var fourthHeader = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = TranslateText("1092")
            };
            Grid.SetColumn(fourthHeader, 3);
            headerGrid.Children.Add(fourthHeader);

            var fifthHeader = new Label
            {
                Margin = new Thickness(0, 0, 10, 0),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                Text = TranslateText("1268")
            };
            Grid.SetColumn(fifthHeader, 4);
            headerGrid.Children.Add(fifthHeader);
            content.Children.Add(headerGrid);

            // Separator
            var separatorLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            separatorLayout.Children.Add(new BoxView
            {
                Margin = new Thickness(0),
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            });
            content.Children.Add(separatorLayout);

            // Open positions
            var positionLayout = new StackLayout { HorizontalOptions = LayoutOptions.FillAndExpand };
            var positionList = new SfListView
            {
                Margin = new Thickness(0),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ItemSize = 55,
                SelectionMode = Syncfusion.ListView.XForms.SelectionMode.Multiple,
                IsScrollBarVisible = false
            };
            positionList.SetBinding(SfListView.ItemsSourceProperty, "DataListPositions");
            positionList.PropertyChanged += listPositions_PropertyChanged;

            var positionLabelStyle = new Style(typeof(Label));
            positionLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 13d });
            positionLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("FontFamilyRegular") });
            positionLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("ColorTextBlackGray") });
            var positionResources = new ResourceDictionary();
            positionResources.Add(positionLabelStyle);
            positionList.Resources = positionResources;

            positionList.ItemTemplate = new DataTemplate(() => LoadOpenPositionRow(positionList));
            positionLayout.Children.Add(positionList);
            content.Children.Add(positionLayout);

            // Positions available to close
            content.Children.Add(new Label
            {
                Margin = new Thickness(0, 10, 10, 10),
                FontFamily = (string)FindResource("FontFamilyRegular"),
                FontSize = RuntimePlatform == iOS ? 14 : 15,
                HorizontalOptions = LayoutOptions.Start,
                Text = TranslateText("1239"),
                TextColor = (Color)FindResource("ColorFENNEVOBlue"),
                VerticalOptions = LayoutOptions.Center
            });

            var availableList = new SfListView
            {
                Margin = new Thickness(0, 0, 10, 0),
                AutoFitMode = AutoFitMode.Height,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                IsScrollBarVisible = false,
                SelectionBackgroundColor = Color.Transparent
            };
            availableList.SetBinding(SfListView.ItemsSourceProperty, "ClosePositionVM.ListPositionAvail");
            availableList.PropertyChanged += Page_PropertyChanged;
            // Rows of 35, as the row template and Page_PropertyChanged count them.
            availableList.ItemSize = 35;

            var availableLabelStyle = new Style(typeof(Label));
            availableLabelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = RuntimePlatform == iOS ? 14d : 15d });
            availableLabelStyle.Setters.Add(new Setter { Property = Label.FontFamilyProperty, Value = FindResource("FontFamilyRegular") });
            availableLabelStyle.Setters.Add(new Setter { Property = Label.TextColorProperty, Value = FindResource("ColorTextBlackGray") });
            var availableBoxStyle = new Style(typeof(BoxView));
            availableBoxStyle.Setters.Add(new Setter { Property = VisualElement.BackgroundColorProperty, Value = FindResource("ColorFENNEVOLightGray") });
            availableBoxStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 0.5 });
            var availableResources = new ResourceDictionary();
            availableResources.Add(availableLabelStyle);
            availableResources.Add(availableBoxStyle);
            availableList.Resources = availableResources;

            var availableHeaderTemplate = new DataTemplate();
            var availableHeaderLoader = new AvailableHeaderTemplate
            {
                parentValues = new object[] { availableHeaderTemplate, availableList, content, scroll, root, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)availableHeaderTemplate).LoadTemplate = availableHeaderLoader.LoadDataTemplate;
            availableList.HeaderTemplate = availableHeaderTemplate;

            var availableItemTemplate = new DataTemplate();
            var availableItemLoader = new PositionItemTemplate
            {
                parentValues = new object[] { availableItemTemplate, availableList, content, scroll, root, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)availableItemTemplate).LoadTemplate = availableItemLoader.LoadDataTemplate;
            availableList.ItemTemplate = availableItemTemplate;
            content.Children.Add(availableList);

            scroll.Content = content;
            root.Children.Add(scroll);

            // Buy / sell footer
            var footer = new FooterView
            {
                BgRight = (Color)FindResource("ColorFENNEVOSellRed"),
                HeightRequest = 70,
                TextLeft = TranslateText("1121"),
                TextRight = TranslateText("1122"),
                VerticalOptions = LayoutOptions.End
            };
            footer.SetDynamicResource(FooterView.BgLeftProperty, "ColorFENNEVOBuyGreen");
            root.Children.Add(footer);

            LayoutPosition = positionLayout;
            listPositions = positionList;
            list = availableList;
            // The available-position rows find their commands through the element named "list".
            var nameScope = new Xamarin.Forms.Internals.NameScope();
            Xamarin.Forms.Internals.NameScope.SetNameScope(this, nameScope);
            ((Xamarin.Forms.Internals.INameScope)nameScope).RegisterName("list", availableList);

            Content = root;
        }

        /// <summary>
        /// One open-position row (the row template of PositionsView.xaml, built in code): symbol,
        /// open buy over open sell, pending buy over pending sell, unrealised profit or loss, and
        /// a close button (only where something is open) that sends the row to the list's
        /// ClosePositionCommand.
        /// </summary>
        private static View LoadOpenPositionRow(SfListView owner)
        {
            // Fetched once per row and shared by five labels: the four buy and sell quantities and
            // the loss.
            var money = (IValueConverter)FindResource("StringToMoney");
            var grid = new Grid { Padding = new Thickness(0), ColumnSpacing = 0, RowSpacing = 0 };
            var gridLength = new GridLengthTypeConverter();
            // These are the same widths as the heading grid (1.4*, *, *, 2*, *), so cell n sits
            // under heading n, and any change must be made in both places.
            foreach (var width in new[] { "1.4*", "*", "*", "2*", "*" })
                grid.ColumnDefinitions.Add(new ColumnDefinition { Width = (GridLength)gridLength.ConvertFromInvariantString(width) });
            // Row 0 takes what is left of the item height after row 1, which is 0.5 high and holds
            // only the separator. With ItemSize 55, row 0 gets 54.5.
            grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(0.5) });

            var symbol = new Label { HorizontalOptions = LayoutOptions.StartAndExpand, VerticalOptions = LayoutOptions.CenterAndExpand };
            symbol.SetBinding(Label.TextProperty, "StockCode");
            grid.Children.Add(symbol, 0, 0);

            grid.Children.Add(BuySellPair("OpenBuy", "OpenSell", money), 1, 0);
            grid.Children.Add(BuySellPair("PendingBuy", "PendingSell", money), 2, 0);

            var loss = new Label
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("ColorTextBlackGray")
            };
            loss.SetBinding(Label.TextProperty, new Binding("VMLoss", converter: money));
            grid.Children.Add(loss, 3, 0);

            var close = new Button
            {
                BackgroundColor = (Color)FindResource("ColorFENNEVOBlue"),
                Margin = new Thickness(0, 0, 10, 0),
                Padding = new Thickness(0),
                CornerRadius = 12,
                FontFamily = (string)FindResource("FontFamilyRegular"),
                FontSize = RuntimePlatform == iOS ? 12 : 11,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = TranslateText("1153"),
                TextColor = Color.White,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 60
            };
            // The command comes from the owning list's BindingContext, because each row's
            // BindingContext is its own item; that item (".") is passed as the parameter.
            close.SetBinding(Button.CommandProperty, new Binding("BindingContext.ClosePositionCommand", source: owner));
            close.SetBinding(Button.CommandParameterProperty, ".");
            close.SetBinding(IsVisibleProperty, "IsShowClosePosition");
            grid.Children.Add(close, 4, 0);

            var separator = new BoxView
            {
                BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                HeightRequest = 0.5,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            // The arguments are left, right, top and bottom, with right and bottom exclusive, so
            // the separator spans columns 0 to 4 of row 1.
            grid.Children.Add(separator, 0, 5, 1, 2);
            return grid;
        }

        /// <summary>
        /// A buy quantity (green) above a sell quantity (red).
        /// </summary>
        private static Grid BuySellPair(string buyPath, string sellPath, IValueConverter money)
        {
            // Two equal star rows split the cell. In a 54.5-high row 0 of an open-position row,
            // each gets about 27.25.
            var pair = new Grid { RowSpacing = 0 };
            pair.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            pair.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            var buy = new Label
            {
                TextColor = (Color)FindResource("ColorFENNEVOBuyGreen"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            buy.SetBinding(Label.TextProperty, new Binding(buyPath, converter: money));
            pair.Children.Add(buy, 0, 0);
            var sell = new Label
            {
                TextColor = (Color)FindResource("ColorFENNEVOSellRed"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            sell.SetBinding(Label.TextProperty, new Binding(sellPath, converter: money));
            pair.Children.Add(sell, 0, 1);
            return pair;
        }

        private static object FindResource(string key)
        {
            // An absent key makes the indexer throw, so a misspelled key fails as soon as the view
            // is built.
            return Application.Current.Resources[key];
        }

        private static string TranslateText(string key)
        {
            // ProvideValue is called with no service provider, so the translation must not depend
            // on one, and its result is cast to string.
            return (string)((Xamarin.Forms.Xaml.IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
