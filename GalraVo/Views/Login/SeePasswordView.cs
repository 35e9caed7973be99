using System.Windows.Input;
using FFImageLoading.Svg.Forms;
using Xamarin.Forms;

namespace GalraVo.Views.Login
{
    /// <summary>
    /// The eye beside a password field: shows the icon its view model names and runs the command
    /// that shows or hides the password.
    /// </summary>
    public class SeePasswordView : ContentView
    {
        public static readonly BindableProperty SvgScoureProperty =
            BindableProperty.Create(nameof(SvgScoure), typeof(string), typeof(SeePasswordView), null,
                propertyChanged: (b, o, n) => ((SeePasswordView)b)._icon.Source = SvgImageSource.FromResource((string)n));

        public static readonly BindableProperty ViewPassCommandProperty =
            BindableProperty.Create(nameof(ViewPassCommand), typeof(ICommand), typeof(SeePasswordView));

        private readonly SvgCachedImage _icon;

        public SeePasswordView()
        {
            _icon = new SvgCachedImage { StyleId = "SeePassword", HeightRequest = 20, WidthRequest = 20 };
            var tap = new TapGestureRecognizer();
            tap.SetBinding(TapGestureRecognizer.CommandProperty, new Binding(nameof(ViewPassCommand), source: this));
            _icon.GestureRecognizers.Add(tap);
            Content = _icon;
        }

        public string SvgScoure
        {
            get => (string)GetValue(SvgScoureProperty);
            set => SetValue(SvgScoureProperty, value);
        }

        public ICommand ViewPassCommand
        {
            get => (ICommand)GetValue(ViewPassCommandProperty);
            set => SetValue(ViewPassCommandProperty, value);
        }
    }
}
