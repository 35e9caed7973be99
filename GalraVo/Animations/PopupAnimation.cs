/*
 * Slides popup content vertically while the inherited FadeBackgroundAnimation fades the
 * background. Preparing hides the page and records the content's resting TranslationY. Appearing
 * jumps the content to the offset from GetTopOffset and animates it back to that recorded value,
 * and Disappearing animates it out to the offset. Appearing depends on Preparing having run first,
 * since _defaultTranslationY is the target of the entry slide.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace GalraVo.Animations
{
    internal class PopupAnimation : FadeBackgroundAnimation
    {
        private double _defaultTranslationY;

        public PopupAnimation()
        {
            // Both directions last 300 ms; CubicOut slows the slide as it arrives, and CubicIn
            // speeds it up as it leaves.
            this.DurationIn = this.DurationOut = 300;
            this.EasingIn = Easing.CubicOut;
            this.EasingOut = Easing.CubicIn;
        }

        public override void Preparing(View content, PopupPage page)
        {
            base.Preparing(content, page);

            // The page stays hidden until Appearing has moved the content to its start offset, so
            // the content never flashes at its resting spot.
            page.IsVisible = false;
            if (content != null)
            {
                _defaultTranslationY = content.TranslationY;
            }
        }

        public override void Disposing(View content, PopupPage page)
        {
            base.Disposing(content, page);

            content = new StackLayout();
            page.Content = new StackLayout();
            page.IsVisible = true;

            if (content != null)
            {
                content.TranslationY = _defaultTranslationY;
            }
        }

        public override async Task Appearing(View content, PopupPage page)
        {
            var animations = new List<Task>();

            // The base fade starts first and runs alongside the slide, and WhenAll waits for both
            // to finish.
            animations.Add(base.Appearing(content, page));
            if (content != null)
            {
                int topOffset = GetTopOffset(content, page);
                content.TranslationY = topOffset;
                animations.Add(content.TranslateTo(content.TranslationX, _defaultTranslationY, DurationIn, EasingIn));
            }
            page.IsVisible = true;
            await Task.WhenAll(animations);
        }
        public override async Task Disappearing(View content, PopupPage page)
        {
            var animations = new List<Task>();

            animations.Add(base.Disappearing(content, page));
            if (content != null)
            {
                _defaultTranslationY = content.TranslationX;
                int topOffset = GetTopOffset(content, page);
                animations.Add(content.TranslateTo(content.TranslationX, topOffset, DurationOut, EasingOut));
            }
            await Task.WhenAll(animations);
            page.Content = new StackLayout();
        }
    }
}
