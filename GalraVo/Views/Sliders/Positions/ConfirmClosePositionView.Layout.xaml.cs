/*
 * Builds the close-position confirmation layout in code: a translated title and column header, a
 * list whose rows come from buy or sell templates, and an optional password entry beside the
 * send-order button.
 */
using GalraVo.Helpers;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Sliders.Positions
{
    public partial class ConfirmClosePositionView : ContentView
    {
        // The named elements of the layout (the .xaml, which holds only a row template, is not
        // built: the layout is built below).
        private ContentView Page;
        /// <summary>
        /// Its bound IsVisible also drives the password frame's visibility.
        /// </summary>
        private Label textPw;
        private Entry entryPassword;

        /// <summary>
        /// Resource lookups check the local dictionary first, then the application's resources.
        /// </summary>
        private void InitializeComponent()
        {
            var resources = new ResourceDictionary();

            object FindResource(string key) =>
                resources.TryGetValue(key, out var value) ? value : Application.Current.Resources[key];

            string Translate(string key) =>
                (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);

            double PlatformSize(double iOS, double android) =>
                Device.RuntimePlatform == Device.iOS ? iOS : android;

            var nameScope = NameScope.GetNameScope(this) ?? new NameScope();
            NameScope.SetNameScope(this, nameScope);
            nameScope.RegisterName("Page", this);
            if (StyleId == null)
            {
                StyleId = "Page";
            }
            Page = this;

            resources.Add(new Style(typeof(Label))
            {
                Setters =
                {
                    new Setter { Property = Label.FontFamilyProperty, Value = FindResource("FontFamilyRegular") },
                    new Setter
                    {
                        Property = Label.FontSizeProperty,
                        Value = Device.RuntimePlatform == Device.iOS ? 13d : Device.GetNamedSize(NamedSize.Small, typeof(Label))
                    }
                }
            });

            var sellTemplate = new DataTemplate(() => CreatePositionCell(false));
            resources.Add("sellTemplate", sellTemplate);

            var buyTemplate = new DataTemplate(() => CreatePositionCell(true));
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
                RowSpacing = 0,
                Margin = new Thickness(0, 0, 0, 30),
                RowDefinitions =
                {
                    new RowDefinition { Height = 70 },
                    new RowDefinition { Height = 130 },
                    new RowDefinition { Height = 50 }
                },
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) }
                }
            };

            // Title and column header
            var headerStack = new StackLayout { Spacing = 0 };
            Grid.SetRow(headerStack, 0);
            Grid.SetColumn(headerStack, 0);
            Grid.SetColumnSpan(headerStack, 3);

            var titleGrid = new Grid
            {
                HeightRequest = 30,
                Padding = new Thickness(0),
                Margin = new Thickness(10, 0, 10, 10),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(5, GridUnitType.Star) },
                    new ColumnDefinition { Width = GridLength.Star }
                }
            };

            var titleLabel = new Label
            {
                Text = Translate("1182"),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.NoWrap,
                FontFamily = (string)FindResource("FontFamilyRegular"),
                TextColor = (Color)FindResource("ColorFENNEVOBlue"),
                FontSize = PlatformSize(14, 15)
            };
            Grid.SetColumn(titleLabel, 0);
            titleGrid.Children.Add(titleLabel);

            var closeIcon = new SvgCachedImage
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Source = (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString("resource://GalraVo.Resources.Svg.icon_delete.svg"),
                HeightRequest = 20,
                WidthRequest = 20,
                VerticalOptions = LayoutOptions.Center,
                BackgroundColor = Color.White
            };
            Grid.SetColumn(closeIcon, 1);
            var closeTap = new TapGestureRecognizer();
            closeTap.SetBinding(TapGestureRecognizer.CommandProperty, "BackCommand");
            closeIcon.GestureRecognizers.Add(closeTap);
            titleGrid.Children.Add(closeIcon);

            headerStack.Children.Add(titleGrid);

            StackLayout CreateHeaderCell(int column, string textKey, bool hasSeparator)
            {
                var cell = new StackLayout
                {
                    Spacing = 0,
                    Orientation = StackOrientation.Horizontal,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand
                };
                Grid.SetColumn(cell, column);
                cell.Children.Add(new Label
                {
                    Text = Translate(textKey),
                    TextColor = (Color)FindResource("ColorTextBlackGray"),
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand
                });
                if (hasSeparator)
                {
                    cell.Children.Add(new BoxView
                    {
                        VerticalOptions = LayoutOptions.FillAndExpand,
                        BackgroundColor = (Color)FindResource("ColorFENNEVOLightGray"),
                        WidthRequest = 0.5,
                        HorizontalOptions = LayoutOptions.End
                    });
                }
                return cell;
            }

            var columnHeaderGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = 40,
                Margin = new Thickness(10, 0, 10, 0),
                ColumnSpacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand,
                BackgroundColor = (Color)FindResource("ColorFENNEVOHeaderLightGray"),
                ColumnDefinitions =
                {
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(2, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(3, GridUnitType.Star) },
                    new ColumnDefinition { Width = new GridLength(4, GridUnitType.Star) }
                }
            };
            columnHeaderGrid.Children.Add(CreateHeaderCell(0, "1089", true));
            columnHeaderGrid.Children.Add(CreateHeaderCell(1, "1139", true));
            columnHeaderGrid.Children.Add(CreateHeaderCell(2, "1156", true));
            columnHeaderGrid.Children.Add(CreateHeaderCell(3, "1106", true));
            columnHeaderGrid.Children.Add(CreateHeaderCell(4, "1100", false));

            headerStack.Children.Add(columnHeaderGrid);
            rootGrid.Children.Add(headerStack);

            // Positions to close
            var positionList = new ListView(ListViewCachingStrategy.RecycleElement)
            {
                VerticalOptions = LayoutOptions.FillAndExpand,
                SeparatorColor = Color.White,
                VerticalScrollBarVisibility = ScrollBarVisibility.Default,
                SeparatorVisibility = SeparatorVisibility.None,
                RowHeight = 40,
                Margin = new Thickness(10, 0, 10, 0),
                ItemTemplate = positionTemplateSelector
            };
            positionList.SetBinding(ListView.ItemsSourceProperty, "ClosePositionVM.ListPosition");
            positionList.ItemSelected += ListView_ItemSelected;
            Grid.SetRow(positionList, 1);
            Grid.SetColumn(positionList, 0);
            Grid.SetColumnSpan(positionList, 3);
            rootGrid.Children.Add(positionList);

            // Trading password
            textPw = new Label
            {
                StyleId = "textPw",
                Text = Translate("1184"),
                Margin = new Thickness(10, 10, 0, 0),
                HorizontalOptions = LayoutOptions.Start,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                TextColor = (Color)FindResource("ColorTextBlackGray"),
                FontSize = 12
            };
            nameScope.RegisterName("textPw", textPw);
            textPw.SetBinding(IsVisibleProperty, "ClosePositionVM.IsVisiblePassword");
            Grid.SetRow(textPw, 2);
            Grid.SetColumn(textPw, 0);
            rootGrid.Children.Add(textPw);

            entryPassword = new Entry
            {
                StyleId = "entryPassword",
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = new Thickness(10, 0, 10, 0),
                FontSize = 12,
                IsPassword = true,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            nameScope.RegisterName("entryPassword", entryPassword);
            entryPassword.SetBinding(Entry.TextProperty, "ClosePositionVM.Password", BindingMode.TwoWay);
            entryPassword.Focused += Entry_Focused;
            entryPassword.Unfocused += Entry_Unfocused;

            var passwordFrame = new Frame
            {
                Padding = new Thickness(0),
                Margin = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HasShadow = false,
                BorderColor = (Color)FindResource("ColorFENNEVOHeaderLightGray"),
                Content = entryPassword
            };
            passwordFrame.SetBinding(IsVisibleProperty, new Binding("IsVisible", source: textPw));
            Grid.SetRow(passwordFrame, 2);
            Grid.SetColumn(passwordFrame, 1);
            rootGrid.Children.Add(passwordFrame);

            // Send order
            var sendOrderStack = new StackLayout
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            Grid.SetRow(sendOrderStack, 2);
            Grid.SetColumn(sendOrderStack, 2);
            sendOrderStack.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("ClosePositionVM.IsVisiblePassword"),
                Value = "True",
                Setters =
                {
                    new Setter { Property = Grid.ColumnSpanProperty, Value = 1 },
                    new Setter { Property = Grid.ColumnProperty, Value = 2 }
                }
            });
            sendOrderStack.Triggers.Add(new DataTrigger(typeof(StackLayout))
            {
                Binding = new Binding("ClosePositionVM.IsVisiblePassword"),
                Value = "False",
                Setters =
                {
                    new Setter { Property = Grid.ColumnSpanProperty, Value = 3 },
                    new Setter { Property = Grid.ColumnProperty, Value = 0 }
                }
            });

            var sendOrderButton = new Button
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Margin = new Thickness(0, 10, 0, 0),
                VerticalOptions = LayoutOptions.CenterAndExpand,
                CornerRadius = 12,
                Padding = new Thickness(2),
                WidthRequest = 100,
                Text = Translate("1183"),
                FontFamily = (string)FindResource("FontFamilyRegular"),
                TextColor = Color.White,
                BackgroundColor = (Color)FindResource("ColorFENNEVOBlue"),
                HeightRequest = 30,
                FontSize = 12
            };
            sendOrderButton.SetBinding(IsVisibleProperty, "ClosePositionVM.IsShowSendOrder");
            sendOrderButton.SetBinding(Button.CommandProperty, "OrderClosePostionCommand");
            sendOrderStack.Children.Add(sendOrderButton);
            rootGrid.Children.Add(sendOrderStack);

            Content = rootGrid;
        }
    }
}
