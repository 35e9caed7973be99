using Xamarin.Essentials;
using GalraVo.Localize;
using GalraVo.ViewModels;
using Xamarin.CommunityToolkit.UI.Views;
using static Xamarin.Forms.Device;
using GalraVo.Views.AccountManagement;
using GalraVo.Views.Template;
using GalraVo.Controls;
using Xamarin.Forms;
using GalraVo.Helpers;
using GalraVo.ViewModels.AccountManagement;
using GalraVo.Views.OrderManagement;
using Syncfusion.ListView.XForms.Control;
using Syncfusion.ListView.XForms;
using Rg.Plugins.Popup.Services;
using Rg.Plugins.Popup.Pages;
using DryIoc;

namespace GalraVo.Views.AccountManagement
{
    public partial class PositionsView : ContentView
    {
        /// <summary>
        /// Builds the view in code; the fields assigned at the end (LayoutPosition, listPositions,
        /// list) stay null until this runs, so handlers touching them must not fire earlier.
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

            var positionTemplate = new DataTemplate();
            var positionTemplateLoader = new dx
            {
                parentValues = new object[] { positionTemplate, positionList, positionLayout, content, scroll, root, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)positionTemplate).LoadTemplate = positionTemplateLoader.LoadDataTemplate;
            positionList.ItemTemplate = positionTemplate;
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
            availableList.SetValue(Grid.RowDefinitionsProperty, new RowDefinitionCollectionTypeConverter().ConvertFromInvariantString("35"));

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
            var availableHeaderLoader = new dy
            {
                parentValues = new object[] { availableHeaderTemplate, availableList, content, scroll, root, this },
                root = this
            };
            ((Xamarin.Forms.Internals.IDataTemplate)availableHeaderTemplate).LoadTemplate = availableHeaderLoader.LoadDataTemplate;
            availableList.HeaderTemplate = availableHeaderTemplate;

            var availableItemTemplate = new DataTemplate();
            var availableItemLoader = new dz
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

            Content = root;
        }

        private static object FindResource(string key)
        {
            // Throws KeyNotFoundException if the key is absent from application resources.
            return Application.Current.Resources[key];
        }

        private static string TranslateText(string key)
        {
            // ProvideValue gets no service provider, so translation depends only on the key.
            return (string)((Xamarin.Forms.Xaml.IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }
    }
}
