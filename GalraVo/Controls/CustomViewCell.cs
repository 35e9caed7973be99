using Xamarin.Forms;

namespace GalraVo.Controls
{
    /// <summary>
    /// View cell that can opt out of the list's selection highlight.
    /// </summary>
    public class CustomViewCell : ViewCell
    {
        /// <summary>
        /// Defaults to true; false keeps a tapped row from being drawn as selected.
        /// </summary>
        public static readonly BindableProperty HighlightSelectionProperty =
            BindableProperty.Create(nameof(HighlightSelection), typeof(bool), typeof(CustomViewCell), true);

        public bool HighlightSelection
        {
            get { return (bool)GetValue(HighlightSelectionProperty); }
            set { SetValue(HighlightSelectionProperty, value); }
        }
    }
}
