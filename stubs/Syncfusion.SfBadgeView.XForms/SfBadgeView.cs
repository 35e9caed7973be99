// Stands in for Syncfusion.XForms.BadgeView.SfBadgeView: its Content, with the badge text after it while there is any; nothing is drawn.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.BadgeView
{
    public enum BadgePosition
    {
        TopRight
    }

    public enum BadgeAnimation
    {
        None
    }

    public enum BadgeType
    {
        Success,
        Secondary
    }

    [ContentProperty(nameof(Content))]
    public class SfBadgeView : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(View), typeof(SfBadgeView), null, propertyChanged: OnContentChanged);

        public static readonly BindableProperty BadgeTextProperty = BindableProperty.Create(
            nameof(BadgeText), typeof(string), typeof(SfBadgeView), null, propertyChanged: OnBadgeTextChanged);

        public static readonly BindableProperty BadgeSettingsProperty = BindableProperty.Create(
            nameof(BadgeSettings), typeof(BadgeSetting), typeof(SfBadgeView), null,
            propertyChanged: (b, o, n) => { if (n != null) SetInheritedBindingContext((BindableObject)n, ((BindableObject)b).BindingContext); });

        // The shown parts, the content and then the badge (a label): the children of the one layout the template makes.
        // (Kept as a list, not as the layout itself, so the phone does not name the layout after this field.)
        readonly IList<View> _parts;

        public SfBadgeView()
        {
            var layout = new StackLayout { Spacing = 0, Children = { new Label { IsVisible = false } } };
            _parts = layout.Children;
            ControlTemplate = new ControlTemplate(() => layout);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public string BadgeText
        {
            get => (string)GetValue(BadgeTextProperty);
            set => SetValue(BadgeTextProperty, value);
        }

        // Its BindingContext is the badge view's.
        public BadgeSetting BadgeSettings
        {
            get => (BadgeSetting)GetValue(BadgeSettingsProperty);
            set => SetValue(BadgeSettingsProperty, value);
        }

        // A template's root does not inherit the BindingContext by itself; the shown parts and the settings should.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in ((IElementController)this).LogicalChildren)
                SetInheritedBindingContext(child, BindingContext);
            if (BadgeSettings != null)
                SetInheritedBindingContext(BadgeSettings, BindingContext);
        }

        static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var parts = ((SfBadgeView)bindable)._parts;
            if (oldValue != null)
                parts.Remove((View)oldValue);
            if (newValue != null)
                parts.Insert(0, (View)newValue);
        }

        // The badge shows the text while there is any.
        static void OnBadgeTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var parts = ((SfBadgeView)bindable)._parts;
            var badge = (Label)parts[parts.Count - 1];
            badge.Text = (string)newValue;
            badge.IsVisible = !string.IsNullOrEmpty(badge.Text);
        }
    }

    // How the badge would be drawn; nothing is.
    public class BadgeSetting : BindableObject
    {
        public static readonly BindableProperty OffsetProperty = BindableProperty.Create(
            nameof(Offset), typeof(Point), typeof(BadgeSetting), default(Point));

        public Point Offset
        {
            get => (Point)GetValue(OffsetProperty);
            set => SetValue(OffsetProperty, value);
        }

        public BadgePosition BadgePosition { get; set; }
        public BadgeAnimation BadgeAnimation { get; set; }
        public BadgeType BadgeType { get; set; }
        public double FontSize { get; set; }
        public string FontFamily { get; set; }
        public Thickness TextPadding { get; set; }
    }
}
