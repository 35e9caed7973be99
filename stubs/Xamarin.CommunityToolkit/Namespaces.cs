// Stands in for the Xamarin.CommunityToolkit namespaces the app imports without naming anything in them: one small type each.
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace Xamarin.CommunityToolkit.Helpers
{
    // A text worked out again each time it is read.
    public class LocalizedString
    {
        readonly Func<string> _generator;

        public LocalizedString(Func<string> generator) => _generator = generator ?? throw new ArgumentNullException(nameof(generator));

        public string Localized => _generator();
    }
}

namespace Xamarin.CommunityToolkit.Extensions
{
    // {ImageResource Id} in XAML: an image embedded in the app's assembly.
    [ContentProperty(nameof(Id))]
    public class ImageResourceExtension : IMarkupExtension<ImageSource>
    {
        public string Id { get; set; }

        public ImageSource ProvideValue(IServiceProvider serviceProvider) =>
            Id == null ? null : ImageSource.FromResource(Id, Application.Current?.GetType().Assembly);

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }
}

namespace Xamarin.CommunityToolkit.Behaviors
{
    // The base of the toolkit's behaviours: remembers the view it is attached to.
    public abstract class BaseBehavior<TView> : Behavior<TView> where TView : VisualElement
    {
        protected TView View { get; private set; }

        protected override void OnAttachedTo(TView bindable)
        {
            base.OnAttachedTo(bindable);
            View = bindable;
        }

        protected override void OnDetachingFrom(TView bindable)
        {
            View = null;
            base.OnDetachingFrom(bindable);
        }
    }
}
