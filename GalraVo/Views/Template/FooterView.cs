using Xamarin.Forms;

namespace GalraVo.Views.Template
{
    /// <summary>
    /// A footer of two halves side by side, each a coloured band with a centred caption (the
    /// positions tab shows Buy on green and Sell on red).
    /// </summary>
    public class FooterView : ContentView
    {
        public static readonly BindableProperty BgLeftProperty =
            BindableProperty.Create(nameof(BgLeft), typeof(Color), typeof(FooterView), Color.Default);

        public static readonly BindableProperty BgRightProperty =
            BindableProperty.Create(nameof(BgRight), typeof(Color), typeof(FooterView), Color.Default);

        public static readonly BindableProperty TextLeftProperty =
            BindableProperty.Create(nameof(TextLeft), typeof(string), typeof(FooterView));

        public static readonly BindableProperty TextRightProperty =
            BindableProperty.Create(nameof(TextRight), typeof(string), typeof(FooterView));

        public FooterView()
        {
            var grid = new Grid { ColumnSpacing = 0, RowSpacing = 0 };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Star });
            grid.Children.Add(CreateHalf(nameof(BgLeft), nameof(TextLeft)), 0, 0);
            grid.Children.Add(CreateHalf(nameof(BgRight), nameof(TextRight)), 1, 0);
            Content = grid;
        }

        public Color BgLeft
        {
            get => (Color)GetValue(BgLeftProperty);
            set => SetValue(BgLeftProperty, value);
        }

        public Color BgRight
        {
            get => (Color)GetValue(BgRightProperty);
            set => SetValue(BgRightProperty, value);
        }

        public string TextLeft
        {
            get => (string)GetValue(TextLeftProperty);
            set => SetValue(TextLeftProperty, value);
        }

        public string TextRight
        {
            get => (string)GetValue(TextRightProperty);
            set => SetValue(TextRightProperty, value);
        }

        private View CreateHalf(string backgroundPath, string textPath)
        {
            var label = new Label
            {
                TextColor = Color.White,
                FontSize = 17,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalTextAlignment = TextAlignment.Center
            };
            label.SetBinding(BackgroundColorProperty, new Binding(backgroundPath, source: this));
            label.SetBinding(Label.TextProperty, new Binding(textPath, source: this));
            label.SetDynamicResource(Label.FontFamilyProperty, "FontHelvBold");
            return label;
        }
    }
}
