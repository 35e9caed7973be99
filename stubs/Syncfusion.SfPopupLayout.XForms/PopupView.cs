// Stands in for Syncfusion.XForms.PopupLayout.PopupView: the popup of an SfPopupLayout, its header and content made from templates; nothing is drawn.
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syncfusion.XForms.PopupLayout
{
    public enum AutoSizeMode
    {
        None,
        Height
    }

    public enum AnimationMode
    {
        None
    }

    public class PopupView : TemplatedView
    {
        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(
            nameof(HeaderTemplate), typeof(DataTemplate), typeof(PopupView), null, propertyChanged: (b, o, n) => ((PopupView)b).Reload());

        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(
            nameof(ContentTemplate), typeof(DataTemplate), typeof(PopupView), null, propertyChanged: (b, o, n) => ((PopupView)b).Reload());

        public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(
            nameof(ShowHeader), typeof(bool), typeof(PopupView), true, propertyChanged: (b, o, n) => ((PopupView)b).Reload());

        // The shown parts, the header (while ShowHeader) and then the content: the children of the one layout the template makes.
        // (Kept as a list, not as the layout itself, so the phone does not name the layout after this field.)
        readonly IList<View> _parts;
        bool _loaded;

        public PopupView()
        {
            var layout = new StackLayout { Spacing = 0 };
            _parts = layout.Children;
            ControlTemplate = new ControlTemplate(() => layout);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        // The content's BindingContext is the popup layout's.
        public DataTemplate ContentTemplate
        {
            get => (DataTemplate)GetValue(ContentTemplateProperty);
            set => SetValue(ContentTemplateProperty, value);
        }

        public bool ShowHeader
        {
            get => (bool)GetValue(ShowHeaderProperty);
            set => SetValue(ShowHeaderProperty, value);
        }

        // The footer's accept and decline buttons, and the header's close button, are not made here.
        public bool ShowFooter { get; set; } = true;
        public bool ShowCloseButton { get; set; } = true;

        // How the popup would be drawn; nothing is.
        public AutoSizeMode AutoSizeMode { get; set; }
        public AnimationMode AnimationMode { get; set; }
        public PopupStyle PopupStyle { get; set; } = new PopupStyle();

        // A template's root does not inherit the BindingContext by itself; the shown parts should.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in ((IElementController)this).LogicalChildren)
                SetInheritedBindingContext(child, BindingContext);
        }

        // The header and content are made when the popup is first shown, and again when shown after a template changes.
        internal void Load()
        {
            if (_loaded) return;
            _loaded = true;
            _parts.Clear();
            if (ShowHeader && Create(HeaderTemplate) is View header)
                _parts.Add(header);
            if (Create(ContentTemplate) is View content)
                _parts.Add(content);
        }

        void Reload()
        {
            _loaded = false;
            if (Parent != null)
                Load();
        }

        // The template's content (a ViewCell's view); nothing for an empty template.
        View Create(DataTemplate template)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(BindingContext, this);
#pragma warning disable CS0612 // IDataTemplate, obsolete, is the one public way to see that a template is empty
            if (((IDataTemplate)template)?.LoadTemplate == null)
#pragma warning restore CS0612
                return null;
            var made = template.CreateContent();
            if (made is ViewCell cell)
            {
                var view = cell.View;
                cell.View = null;
                return view;
            }
            return made as View;
        }
    }

    // How the popup and the overlay behind it would be drawn; nothing is.
    public class PopupStyle
    {
        public Color OverlayColor { get; set; } = Color.Default;
        public double OverlayOpacity { get; set; }
        public double CornerRadius { get; set; }
    }
}
