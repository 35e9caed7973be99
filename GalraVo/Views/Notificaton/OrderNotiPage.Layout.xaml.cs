/*
 * Builds the order-notification settings page in code: a green page with a navigation bar above a
 * white stack that holds a header, two captions, a divider and five rows. Each row pairs an icon,
 * a translated title, an on/off caption and a switch. InitializeComponent creates the five switch
 * fields before passing each one to CreateNotificationRow, which places the switch in its row and
 * gives it On and Off visual states. Small static helpers resolve embedded SVGs, translation keys
 * and application resources.
 */
using GalraVo.Helpers;
using GalraVo.Views.Template;
using FFImageLoading.Svg.Forms;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace GalraVo.Views.Notificaton
{
    // The rest of OrderNotiPage (its constructor and [XamlCompilation]) is in OrderNotiPage.xaml.cs;
    // this part was a second, non-partial declaration with its own constructor and an
    // [XamlCompilation(options: ...)] that does not compile (the parameter is not named options).
    public partial class OrderNotiPage : ContentPage
    {
        /// <summary>
        /// Only the first switch starts off; the other four start on.
        /// </summary>
        private SfSwitch Switch1;
        private SfSwitch Switch2;
        private SfSwitch Switch3;
        private SfSwitch Switch4;
        private SfSwitch Switch5;

        /// <summary>
        /// The keyless styles in the stack's resources act as implicit styles for its Labels,
        /// SvgCachedImages and SfSwitches. Row icons therefore become 30 by 30, and labels get size
        /// 15 with a left margin of 10 unless a value is set directly, as the 18-point header title
        /// does.
        /// </summary>
        private void InitializeComponent()
        {
            BackgroundColor = (Color)GetResource("ColorNavBarGreen");
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, true);
            NavigationPage.SetHasNavigationBar(this, false);

            var rootGrid = new Grid
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                ColumnSpacing = 0,
                RowSpacing = 0
            };
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
            rootGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });

            var navigationBar = new NavigationbarView { Text = Translate("1404") };
            Grid.SetRow(navigationBar, 0);
            rootGrid.Children.Add(navigationBar);

            var labelStyle = new Style(typeof(Label));
            labelStyle.Setters.Add(new Setter { Property = Label.FontSizeProperty, Value = 15d });
            labelStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(10, 0, 0, 0) });

            var imageStyle = new Style(typeof(SvgCachedImage));
            imageStyle.Setters.Add(new Setter { Property = View.HorizontalOptionsProperty, Value = LayoutOptions.StartAndExpand });
            imageStyle.Setters.Add(new Setter { Property = VisualElement.WidthRequestProperty, Value = 30d });
            imageStyle.Setters.Add(new Setter { Property = VisualElement.HeightRequestProperty, Value = 30d });

            var switchStyle = new Style(typeof(SfSwitch));
            switchStyle.Setters.Add(new Setter { Property = View.MarginProperty, Value = new Thickness(0, 2, 0, 2) });

            var content = new StackLayout
            {
                BackgroundColor = Color.White,
                Resources = new ResourceDictionary { labelStyle, imageStyle, switchStyle }
            };
            Grid.SetRow(content, 1);

            var headerGrid = new Grid { Margin = new Thickness(10, 10, 0, 0) };
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(45) });
            headerGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });

            var headerIcon = new SvgCachedImage
            {
                Source = LoadSvg("icon_menu_placeorder.svg"),
                WidthRequest = 50,
                HeightRequest = 50
            };
            Grid.SetColumn(headerIcon, 0);
            headerGrid.Children.Add(headerIcon);

            var headerTitle = new Label
            {
                Text = Translate("1404"),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 18
            };
            Grid.SetColumn(headerTitle, 1);
            headerGrid.Children.Add(headerTitle);
            content.Children.Add(headerGrid);

            content.Children.Add(new Label
            {
                Text = Translate("1417"),
                FontAttributes = FontAttributes.Italic
            });

            content.Children.Add(new Label
            {
                Text = Translate("1419"),
                FontSize = (double)GetResource("FontSizeMedium"),
                Margin = new Thickness(10, 10, 0, 0)
            });

            content.Children.Add(new BoxView
            {
                BackgroundColor = Color.Black,
                HeightRequest = 0.6
            });

            Switch1 = new SfSwitch();
            Switch2 = new SfSwitch { IsOn = true };
            Switch3 = new SfSwitch { IsOn = true };
            Switch4 = new SfSwitch { IsOn = true };
            Switch5 = new SfSwitch { IsOn = true };

            content.Children.Add(CreateNotificationRow("icon_menu_placeorder.svg", "1405", Switch1, "CommonStates1"));
            content.Children.Add(CreateNotificationRow("edit.svg", "1049", Switch2, "CommonStates2"));
            content.Children.Add(CreateNotificationRow("icon_menu_tradingreport.svg", "1171", Switch3, "CommonStates3"));
            content.Children.Add(CreateNotificationRow("conditions.svg", "1406", Switch4, "CommonStates4"));
            content.Children.Add(CreateNotificationRow("failuree.svg", "1407", Switch5, "CommonStates5"));

            rootGrid.Children.Add(content);
            Content = rootGrid;
        }

        /// <summary>
        /// Returns a one-row grid of height 30 with columns of 30, star, 35 and 50 holding the
        /// icon, title, state caption and given switch; statesName names the visual state group
        /// added to that switch.
        /// </summary>
        private Grid CreateNotificationRow(string iconFile, string titleKey, SfSwitch toggle, string statesName)
        {
            var row = new Grid { Margin = new Thickness(10, 10, 10, 0) };
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(30) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(35) });
            row.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(50) });
            row.RowDefinitions.Add(new RowDefinition { Height = new GridLength(30) });

            var icon = new SvgCachedImage { Source = LoadSvg(iconFile) };
            Grid.SetColumn(icon, 0);
            row.Children.Add(icon);

            var title = new Label
            {
                Text = Translate(titleKey),
                TextColor = Color.Black,
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(title, 1);
            row.Children.Add(title);

            var stateLabel = new Label
            {
                Text = Translate("1412"),
                VerticalOptions = LayoutOptions.CenterAndExpand
            };
            Grid.SetColumn(stateLabel, 2);
            // Replaces the caption's default text, key 1412, with key 1411 while the switch's IsOn
            // matches the trigger value.
            var onTrigger = new DataTrigger(typeof(Label))
            {
                Binding = new Binding("IsOn", source: toggle),
                Value = "true"
            };
            onTrigger.Setters.Add(new Setter { Property = Label.TextProperty, Value = Translate("1411") });
            stateLabel.Triggers.Add(onTrigger);
            row.Children.Add(stateLabel);

            Grid.SetColumn(toggle, 3);
            toggle.VisualType = VisualType.Default;

            // The On state tints the Cupertino track with the app's green, while Off leaves it
            // transparent.
            var onState = new VisualState { Name = "On" };
            onState.Setters.Add(new Setter
            {
                Property = SfSwitch.SwitchSettingsProperty,
                Value = new CupertinoSwitchSettings<OnState> { TrackColor = (Color)GetResource("ColorNavBarGreen") }
            });

            var offState = new VisualState { Name = "Off" };
            offState.Setters.Add(new Setter
            {
                Property = SfSwitch.SwitchSettingsProperty,
                Value = new CupertinoSwitchSettings<OffState> { TrackColor = Color.Transparent }
            });

            var states = new VisualStateGroup { Name = statesName };
            states.States.Add(onState);
            states.States.Add(offState);
            VisualStateManager.GetVisualStateGroups(toggle).Add(states);
            row.Children.Add(toggle);

            return row;
        }

        private static ImageSource LoadSvg(string fileName)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter()
                .ConvertFromInvariantString("resource://GalraVo.Resources.Svg." + fileName);
        }

        private static string Translate(string key)
        {
            // Calls the markup extension with no service provider and casts its result to string.
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static object GetResource(string key)
        {
            // Callers cast the result, so ColorNavBarGreen must hold a Color and FontSizeMedium a
            // boxed double.
            return Application.Current.Resources[key];
        }
    }
}
