/*
 * Builds the login page entirely in code: a full-screen background, a centered login form and a
 * footer of links. Text, password, remember-me, language, busy state and every action are bound to
 * properties and commands on the page's binding context. The footer's visibility follows the login
 * form. Helpers load SVG images, translated strings and application resources.
 */
using GalraVo.Controls;
using GalraVo.Helpers;
using GalraVo.Views.Login;
using FFImageLoading.Svg.Forms;
using IntelliAbb.Xamarin.Controls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Span = Xamarin.Forms.Span;

namespace GalraVo.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginPage : ContentPage
    {
        /// <summary>
        /// Kept as a field so the footer can bind its visibility to it.
        /// </summary>
        private StackLayout LayoutLogin;
        private CustomEntry UserEntry;
        private CustomEntry PasswordEntry;

        public LoginPage()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            SetValue(Xamarin.Forms.PlatformConfiguration.iOSSpecific.Page.UseSafeAreaProperty, false);
            NavigationPage.SetHasNavigationBar(this, false);
            if (Device.RuntimePlatform == Device.Android)
                BackgroundImageSource = "splash_screen_bg";

            var root = new AbsoluteLayout();

            var background = new Image { Aspect = Aspect.Fill };
            if (Device.RuntimePlatform == Device.iOS)
                background.Source = "splash_screen_bg";
            AbsoluteLayout.SetLayoutBounds(background, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(background, AbsoluteLayoutFlags.All);
            root.Children.Add(background);

            if (Device.RuntimePlatform == Device.iOS || Device.RuntimePlatform == Device.Android)
            {
                var logo = new Image
                {
                    Aspect = Aspect.AspectFit,
                    HorizontalOptions = LayoutOptions.CenterAndExpand,
                    Source = "logo_fennevo",
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    WidthRequest = 120
                };
                AbsoluteLayout.SetLayoutBounds(logo, new Rectangle(0.5, Device.RuntimePlatform == Device.iOS ? 60 : 30, 120, 120));
                AbsoluteLayout.SetLayoutFlags(logo, AbsoluteLayoutFlags.XProportional);
                root.Children.Add(logo);
            }

            var mainGrid = new Grid
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            AbsoluteLayout.SetLayoutBounds(mainGrid, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(mainGrid, AbsoluteLayoutFlags.All);
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Star });
            mainGrid.RowDefinitions.Add(new RowDefinition { Height = 10 });

            var loginContainer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center
            };
            Grid.SetRow(loginContainer, 1);

            var overlay = new AbsoluteLayout();

            LayoutLogin = new StackLayout
            {
                StyleId = "LayoutLogin",
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.Center
            };
            AbsoluteLayout.SetLayoutBounds(LayoutLogin, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(LayoutLogin, AbsoluteLayoutFlags.All);
            LayoutLogin.SetBinding(IsVisibleProperty, "IsShowLogin");

            var inputGrid = new Grid();
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 20 });
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition());
            inputGrid.ColumnDefinitions.Add(new ColumnDefinition { Width = 30 });
            inputGrid.RowDefinitions.Add(new RowDefinition { Height = 20 });
            inputGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });
            inputGrid.RowDefinitions.Add(new RowDefinition { Height = 30 });
            inputGrid.RowDefinitions.Add(new RowDefinition { Height = 1 });

            var userIcon = new SvgCachedImage
            {
                HorizontalOptions = LayoutOptions.Start,
                Source = SvgSource("resource://GalraVo.Resources.Svg.icon_login_user.svg"),
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 20
            };
            inputGrid.Children.Add(userIcon, 0, 0);

            UserEntry = new CustomEntry
            {
                StyleId = "UserEntry",
                FontFamily = (string)StaticResource("FontFamilyRegular"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Text,
                MaxLength = 10,
                Placeholder = Translate("1039"),
                PlaceholderColor = Color.Gray,
                ReturnType = ReturnType.Next,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            UserEntry.SetBinding(Entry.TextProperty, "ClientCode");
            UserEntry.SetDynamicResource(Entry.TextColorProperty, "ColorFENNEVOBlue");
            UserEntry.SetValue(CustomEntry.TextPaddingProperty, new Thickness(0, 10, 0, -10));
            inputGrid.Children.Add(UserEntry, 1, 0);

            var userLine = new BoxView
            {
                Margin = new Thickness(0),
                HeightRequest = 1,
                WidthRequest = 300,
                Color = (Color)StaticResource("ColorFENNEVOBlue")
            };
            inputGrid.Children.Add(userLine, 0, 1);
            Grid.SetColumnSpan(userLine, 3);

            var passwordIcon = new SvgCachedImage
            {
                HorizontalOptions = LayoutOptions.Start,
                Source = SvgSource("resource://GalraVo.Resources.Svg.icon_login_password.svg"),
                VerticalOptions = LayoutOptions.End,
                WidthRequest = 20
            };
            inputGrid.Children.Add(passwordIcon, 0, 2);

            PasswordEntry = new CustomEntry
            {
                StyleId = "PasswordEntry",
                FontFamily = (string)StaticResource("FontFamilyRegular"),
                FontSize = 16,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Keyboard = Keyboard.Text,
                Placeholder = Translate("1040"),
                PlaceholderColor = Color.Gray,
                ReturnType = ReturnType.Go,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            PasswordEntry.SetBinding(Entry.IsPasswordProperty, "IsViewPass");
            PasswordEntry.SetBinding(Entry.TextProperty, new Binding("Password", BindingMode.TwoWay));
            PasswordEntry.SetDynamicResource(Entry.TextColorProperty, "ColorFENNEVOBlue");
            PasswordEntry.SetValue(CustomEntry.TextPaddingProperty, new Thickness(0, 10, 0, -10));
            inputGrid.Children.Add(PasswordEntry, 1, 2);

            var seePassword = new SeePasswordView
            {
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            seePassword.SetBinding(SeePasswordView.SvgScoureProperty, "LinkSvg");
            seePassword.SetBinding(SeePasswordView.ViewPassCommandProperty, "ViewPassCommand");
            inputGrid.Children.Add(seePassword, 2, 2);

            var passwordLine = new BoxView
            {
                HeightRequest = 1,
                WidthRequest = 300,
                Color = (Color)StaticResource("ColorFENNEVOBlue")
            };
            inputGrid.Children.Add(passwordLine, 0, 3);
            Grid.SetColumnSpan(passwordLine, 3);

            LayoutLogin.Children.Add(inputGrid);

            var optionsLayout = new StackLayout
            {
                Margin = new Thickness(0, 20, 0, 30),
                Orientation = StackOrientation.Horizontal
            };

            var rememberCheckbox = new Checkbox
            {
                FillColor = Color.Transparent,
                HeightRequest = 20,
                Shape = Shape.Rectangle,
                WidthRequest = 20
            };
            rememberCheckbox.SetDynamicResource(Checkbox.CheckColorProperty, "ColorFENNEVOBlue");
            rememberCheckbox.SetBinding(Checkbox.IsCheckedProperty, "RememberLogin");
            rememberCheckbox.SetDynamicResource(Checkbox.OutlineColorProperty, "ColorFENNEVOBlue");
            optionsLayout.Children.Add(rememberCheckbox);

            var rememberLabel = new Label
            {
                FontSize = 16,
                Text = Translate("1041"),
                VerticalTextAlignment = TextAlignment.Center
            };
            rememberLabel.SetDynamicResource(StyleProperty, "FontLabelRegular");
            rememberLabel.SetDynamicResource(Label.TextColorProperty, "ColorFENNEVOBlue");
            var rememberTap = new TapGestureRecognizer();
            rememberTap.SetBinding(TapGestureRecognizer.CommandProperty, "CheckRememberLoginCommand");
            rememberLabel.GestureRecognizers.Add(rememberTap);
            optionsLayout.Children.Add(rememberLabel);

            var languageLayout = new StackLayout
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                Orientation = StackOrientation.Horizontal
            };
            languageLayout.Children.Add(CreateLanguageFlag("resource://GalraVo.Resources.Svg.icon_flag_vi.svg", "1"));
            languageLayout.Children.Add(CreateLanguageFlag("resource://GalraVo.Resources.Svg.icon_flag_en.svg", "2"));
            optionsLayout.Children.Add(languageLayout);

            LayoutLogin.Children.Add(optionsLayout);

            var loginButton = new Button
            {
                BackgroundColor = (Color)StaticResource("ColorFENNEVOBlue"),
                CornerRadius = 10,
                FontFamily = (string)StaticResource("FontHelvBold"),
                FontSize = (double)StaticResource("FontSizeMedium"),
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Text = Translate("1030"),
                TextColor = Color.White,
                WidthRequest = 300
            };
            loginButton.SetBinding(Button.CommandProperty, "LoginCommand");
            LayoutLogin.Children.Add(loginButton);

            overlay.Children.Add(LayoutLogin);

            var activity = new ActivityIndicator
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Color = (Color)StaticResource("ColorFENNEVOBlue")
            };
            AbsoluteLayout.SetLayoutBounds(activity, new Rectangle(0, 0, 1, 1));
            AbsoluteLayout.SetLayoutFlags(activity, AbsoluteLayoutFlags.All);
            activity.SetBinding(ActivityIndicator.IsRunningProperty, "IsRunningActivity");
            activity.SetBinding(IsVisibleProperty, "IsRunningActivity");
            overlay.Children.Add(activity);

            loginContainer.Children.Add(overlay);
            mainGrid.Children.Add(loginContainer);

            var footer = new StackLayout
            {
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Spacing = 0,
                VerticalOptions = LayoutOptions.EndAndExpand
            };
            Grid.SetRow(footer, 2);
            footer.SetBinding(IsVisibleProperty, new Binding("IsVisible", source: LayoutLogin));

            var linksLabel = new Label
            {
                BackgroundColor = Color.Transparent,
                FontFamily = (string)StaticResource("FontFamilyRegular"),
                FontSize = 12,
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            var links = new FormattedString();

            var forgotSpan = new Span { Text = Translate("1042") };
            var forgotTap = new TapGestureRecognizer();
            forgotTap.SetBinding(TapGestureRecognizer.CommandProperty, "ForgotPasswordClickedCommand");
            forgotSpan.GestureRecognizers.Add(forgotTap);
            links.Spans.Add(forgotSpan);

            links.Spans.Add(new Span { Text = "   |   " });

            var helpSpan = new Span { Text = Translate("1010") };
            var helpTap = new TapGestureRecognizer();
            helpTap.SetBinding(TapGestureRecognizer.CommandProperty, "HelpClickedCommand");
            helpSpan.GestureRecognizers.Add(helpTap);
            links.Spans.Add(helpSpan);

            linksLabel.FormattedText = links;
            footer.Children.Add(linksLabel);

            var registerLabel = new Label
            {
                HeightRequest = 25,
                HorizontalOptions = LayoutOptions.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                TextColor = Color.White
            };
            var register = new FormattedString();
            register.Spans.Add(new Span
            {
                FontFamily = (string)StaticResource("FontFamilyRegular"),
                FontSize = 12,
                Text = Translate("1043")
            });
            register.Spans.Add(new Span
            {
                FontFamily = (string)StaticResource("FontFamilyRegular"),
                FontSize = 12,
                Text = " "
            });
            register.Spans.Add(new Span
            {
                FontFamily = (string)StaticResource("FontHelvItalic"),
                FontSize = 12,
                Text = Translate("1044"),
                TextDecorations = TextDecorations.Underline
            });
            registerLabel.FormattedText = register;
            var registerTap = new TapGestureRecognizer();
            registerTap.SetBinding(TapGestureRecognizer.CommandProperty, "RegisterClickedCommand");
            registerLabel.GestureRecognizers.Add(registerTap);
            footer.Children.Add(registerLabel);

            mainGrid.Children.Add(footer);
            root.Children.Add(mainGrid);

            Content = root;
        }

        private static SvgCachedImage CreateLanguageFlag(string source, string language)
        {
            var flag = new SvgCachedImage
            {
                Aspect = Aspect.AspectFit,
                HeightRequest = 15,
                Source = SvgSource(source),
                WidthRequest = 30
            };

            // Hides the flag whose code matches the current Language, so only the other language's
            // flag can be tapped.
            var trigger = new DataTrigger(typeof(SvgCachedImage))
            {
                Binding = new Binding("Language"),
                Value = language
            };
            trigger.Setters.Add(new Setter { Property = IsVisibleProperty, Value = false });
            flag.Triggers.Add(trigger);

            // Sends this flag's language code to the bound ChangeLanguageCommand.
            var tap = new TapGestureRecognizer { CommandParameter = language };
            tap.SetBinding(TapGestureRecognizer.CommandProperty, "ChangeLanguageCommand");
            flag.GestureRecognizers.Add(tap);

            return flag;
        }

        private static ImageSource SvgSource(string source)
        {
            return (ImageSource)new FFImageLoading.Forms.ImageSourceConverter().ConvertFromInvariantString(source);
        }

        private static string Translate(string key)
        {
            return (string)((IMarkupExtension)new TranslateExtension { Text = key }).ProvideValue(null);
        }

        private static object StaticResource(string key)
        {
            // Reads only the application-level resource dictionary, so every key used here must be
            // defined there.
            return Application.Current.Resources[key];
        }
    }
}
