// Stands in for Rg.Plugins.Popup's animations (IPopupAnimation, BaseAnimation, FadeBackgroundAnimation, ScaleAnimation, MoveAnimationOptions); nothing is drawn, so they only hold their settings.
using System.Threading.Tasks;
using Rg.Plugins.Popup.Animations.Base;
using Rg.Plugins.Popup.Enums;
using Rg.Plugins.Popup.Interfaces.Animations;
using Rg.Plugins.Popup.Pages;
using Xamarin.Forms;

namespace Rg.Plugins.Popup.Enums
{
    public enum MoveAnimationOptions
    {
        Center,
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Rg.Plugins.Popup.Interfaces.Animations
{
    public interface IPopupAnimation
    {
        void Preparing(View content, PopupPage page);
        void Disposing(View content, PopupPage page);
        Task Appearing(View content, PopupPage page);
        Task Disappearing(View content, PopupPage page);
    }
}

namespace Rg.Plugins.Popup.Animations.Base
{
    public abstract class BaseAnimation : IPopupAnimation
    {
        public uint DurationIn { get; set; } = 200;
        public uint DurationOut { get; set; } = 200;
        public Easing EasingIn { get; set; } = Easing.Linear;
        public Easing EasingOut { get; set; } = Easing.Linear;

        public abstract void Preparing(View content, PopupPage page);
        public abstract void Disposing(View content, PopupPage page);
        public abstract Task Appearing(View content, PopupPage page);
        public abstract Task Disappearing(View content, PopupPage page);

        /// <summary>How far below its place the content starts, so that it begins out of the page.</summary>
        protected virtual int GetTopOffset(View content, Page page) => (int)(content.Height + page.Height) / 2;

        protected virtual int GetLeftOffset(View content, Page page) => (int)(content.Width + page.Width) / 2;
    }

    public abstract class FadeBackgroundAnimation : BaseAnimation
    {
        public bool HasBackgroundAnimation { get; set; } = true;

        public override void Preparing(View content, PopupPage page)
        {
        }

        public override void Disposing(View content, PopupPage page)
        {
        }

        public override Task Appearing(View content, PopupPage page) => Task.CompletedTask;

        public override Task Disappearing(View content, PopupPage page) => Task.CompletedTask;
    }
}

namespace Rg.Plugins.Popup.Animations
{
    public class ScaleAnimation : FadeBackgroundAnimation
    {
        public MoveAnimationOptions PositionIn { get; set; } = MoveAnimationOptions.Center;
        public MoveAnimationOptions PositionOut { get; set; } = MoveAnimationOptions.Center;
        public double ScaleIn { get; set; } = 0.8;
        public double ScaleOut { get; set; } = 0.8;
    }
}
