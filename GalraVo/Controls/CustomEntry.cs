using Xamarin.Forms;

namespace GalraVo.Controls
{
    /// <summary>
    /// Entry with a padding around its text.
    /// </summary>
    public class CustomEntry : Entry
    {
        public static readonly BindableProperty TextPaddingProperty =
            BindableProperty.Create(nameof(TextPadding), typeof(Thickness), typeof(CustomEntry), default(Thickness));

        public Thickness TextPadding
        {
            get => (Thickness)GetValue(TextPaddingProperty);
            set => SetValue(TextPaddingProperty, value);
        }
    }
}
