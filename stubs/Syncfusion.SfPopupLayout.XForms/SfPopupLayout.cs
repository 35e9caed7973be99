// Stands in for Syncfusion.XForms.PopupLayout.SfPopupLayout: its Content, and while open its PopupView after it; nothing is drawn.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Syncfusion.XForms.PopupLayout
{
    public enum RelativePosition
    {
        AlignTop
    }

    [ContentProperty(nameof(Content))]
    public class SfPopupLayout : TemplatedView
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(View), typeof(SfPopupLayout), null, propertyChanged: OnContentChanged);

        public static readonly BindableProperty PopupViewProperty = BindableProperty.Create(
            nameof(PopupView), typeof(PopupView), typeof(SfPopupLayout), null, propertyChanged: OnPopupViewChanged,
            defaultValueCreator: _ => new PopupView());

        public static readonly BindableProperty IsOpenProperty = BindableProperty.Create(
            nameof(IsOpen), typeof(bool), typeof(SfPopupLayout), false, BindingMode.TwoWay, propertyChanged: OnIsOpenChanged);

        // The shown parts, the content first, then the popup while it is open: the children of the one layout the template makes.
        // (Kept as a list, not as the layout itself, so the phone does not name the layout after this field.)
        readonly IList<View> _parts;

        public SfPopupLayout()
        {
            var layout = new StackLayout { Spacing = 0 };
            _parts = layout.Children;
            ControlTemplate = new ControlTemplate(() => layout);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        public PopupView PopupView
        {
            get => (PopupView)GetValue(PopupViewProperty);
            set => SetValue(PopupViewProperty, value);
        }

        public bool IsOpen
        {
            get => (bool)GetValue(IsOpenProperty);
            set => SetValue(IsOpenProperty, value);
        }

        // Opens the popup at a point of the screen (where it would be drawn does not matter here).
        public void Show(double xPosition, double yPosition) => IsOpen = true;

        // Opens the popup beside relativeView.
        public void ShowRelativeToView(View relativeView, RelativePosition position, double xOffset, double yOffset) => IsOpen = true;

        // A template's root does not inherit the BindingContext by itself; the shown parts should.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in ((IElementController)this).LogicalChildren)
                SetInheritedBindingContext(child, BindingContext);
        }

        static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var parts = ((SfPopupLayout)bindable)._parts;
            if (oldValue != null)
                parts.Remove((View)oldValue);
            if (newValue != null)
                parts.Insert(0, (View)newValue);
        }

        static void OnPopupViewChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (SfPopupLayout)bindable;
            if (oldValue != null && layout._parts.Remove((View)oldValue) && newValue != null)
                layout.Open((PopupView)newValue);
        }

        static void OnIsOpenChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var layout = (SfPopupLayout)bindable;
            var popup = layout.PopupView;
            if (popup == null) return;
            if ((bool)newValue)
                layout.Open(popup);
            else
                layout._parts.Remove(popup);
        }

        void Open(PopupView popup)
        {
            _parts.Add(popup);
            popup.Load();
        }
    }
}
