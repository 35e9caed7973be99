using Xamarin.Forms;

namespace GalraVo.Views.Template
{
    /// <summary>
    /// A page's title inside the navigation bar.
    /// </summary>
    public class TitleNavView : ContentView
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(TitleNavView));

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(TitleNavView), 17d);

        public TitleNavView()
        {
            var title = new Label { TextColor = Color.White, HorizontalTextAlignment = TextAlignment.Center, VerticalTextAlignment = TextAlignment.Center };
            title.SetBinding(Label.TextProperty, new Binding(nameof(Text), source: this));
            title.SetBinding(Label.FontSizeProperty, new Binding(nameof(FontSize), source: this));
            title.SetDynamicResource(Label.FontFamilyProperty, "FontHelvBold");
            Content = title;
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public double FontSize
        {
            get => (double)GetValue(FontSizeProperty);
            set => SetValue(FontSizeProperty, value);
        }
    }
}
