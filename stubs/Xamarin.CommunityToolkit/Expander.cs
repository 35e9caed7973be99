// Stands in for Xamarin.CommunityToolkit.UI.Views.Expander: a header that a tap opens and closes, showing its content only while expanded; nothing is drawn.
using System.Collections.Generic;
using Xamarin.Forms;

namespace Xamarin.CommunityToolkit.UI.Views
{
    [ContentProperty(nameof(Content))]
    public class Expander : TemplatedView
    {
        public static readonly BindableProperty HeaderProperty = BindableProperty.Create(
            nameof(Header), typeof(View), typeof(Expander), null, propertyChanged: OnHeaderChanged);

        public static readonly BindableProperty ContentProperty = BindableProperty.Create(
            nameof(Content), typeof(View), typeof(Expander), null, propertyChanged: OnContentChanged);

        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(
            nameof(ContentTemplate), typeof(DataTemplate), typeof(Expander), null, propertyChanged: OnContentTemplateChanged);

        public static readonly BindableProperty IsExpandedProperty = BindableProperty.Create(
            nameof(IsExpanded), typeof(bool), typeof(Expander), false, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((Expander)b).Arrange());

        // The shown parts, header first: the children of the one layout the template makes.
        // (Kept as a list, not as the layout itself, so the phone does not name the layout after this field.)
        readonly IList<View> _parts;
        readonly TapGestureRecognizer _headerTap = new TapGestureRecognizer();
        bool _contentFromTemplate;
        bool _creatingContent;

        public Expander()
        {
            var layout = new StackLayout { Spacing = 0 };
            _parts = layout.Children;
            _headerTap.Tapped += (sender, e) => Toggle();
            ControlTemplate = new ControlTemplate(() => layout);
        }

        public View Header
        {
            get => (View)GetValue(HeaderProperty);
            set => SetValue(HeaderProperty, value);
        }

        public View Content
        {
            get => (View)GetValue(ContentProperty);
            set => SetValue(ContentProperty, value);
        }

        // Makes Content, with the Expander's BindingContext, the first time it is expanded without one.
        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        public bool IsExpanded
        {
            get => (bool)GetValue(IsExpandedProperty);
            set => SetValue(IsExpandedProperty, value);
        }

        // A template's root does not inherit the BindingContext by itself; the shown parts should.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in ((IElementController)this).LogicalChildren)
                SetInheritedBindingContext(child, BindingContext);
        }

        // What a tap on the header does; the phone may call it directly.
        public void Toggle()
        {
            if (IsEnabled) IsExpanded = !IsExpanded;
        }

        static void OnHeaderChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            (oldValue as View)?.GestureRecognizers.Remove(expander._headerTap);
            (newValue as View)?.GestureRecognizers.Add(expander._headerTap);
            expander.Arrange();
        }

        static void OnContentChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            if (!expander._creatingContent)
                expander._contentFromTemplate = false;
            expander.Arrange();
        }

        static void OnContentTemplateChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var expander = (Expander)bindable;
            if (expander._contentFromTemplate)
                expander.Content = null; // made from the old template; the new one makes it again
            else
                expander.Arrange();
        }

        View CreateFromTemplate()
        {
            var template = ContentTemplate is DataTemplateSelector selector ? selector.SelectTemplate(BindingContext, this) : ContentTemplate;
            var made = template?.CreateContent();
            return made as View ?? (made as ViewCell)?.View;
        }

        // Shows the header, and the content while expanded; collapsed content is not a child at all.
        void Arrange()
        {
            if (IsExpanded && Content == null && ContentTemplate != null)
            {
                var made = CreateFromTemplate();
                if (made != null)
                {
                    _creatingContent = true;
                    try
                    {
                        _contentFromTemplate = true;
                        Content = made; // arranges again
                    }
                    finally
                    {
                        _creatingContent = false;
                    }
                    return;
                }
            }

            var wanted = new List<View>();
            if (Header != null) wanted.Add(Header);
            if (IsExpanded && Content != null) wanted.Add(Content);

            for (var i = _parts.Count - 1; i >= 0; i--)
                if (!wanted.Contains(_parts[i]))
                    _parts.RemoveAt(i);
            for (var i = 0; i < wanted.Count; i++)
            {
                if (i < _parts.Count && _parts[i] == wanted[i])
                    continue;
                _parts.Remove(wanted[i]);
                _parts.Insert(i, wanted[i]);
            }
        }
    }
}
