using Xamarin.Forms;

namespace GalraVo.Views.Template
{
    /// <summary>
    /// The green bar with a page's title, for pages shown without a navigation bar.
    /// </summary>
    public class NavigationbarView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(NavigationbarView));

        public NavigationbarView()
        {
            var title = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            title.SetDynamicResource(Label.FontFamilyProperty, "FontHelvBold");
            SetDynamicResource(BackgroundColorProperty, "ColorNavBarGreen");
            HeightRequest = 44;
            Content = title;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }
    }
}
