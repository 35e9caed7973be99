// Stands in for Syncfusion.XForms.TabView.SfTabView: a row of tab titles, which a tap selects, over the selected item's content; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using Xamarin.Forms;

namespace Syncfusion.XForms.TabView
{
    public enum OverflowMode
    {
        Scroll
    }

    public class TabItemCollection : ObservableCollection<SfTabItem>
    {
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        internal SelectionChangedEventArgs(int index) => Index = index;

        public int Index { get; }
    }

    [ContentProperty(nameof(Items))]
    public class SfTabView : TemplatedView
    {
        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(SfTabView), 0, BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged);

        public static readonly BindableProperty TabHeightProperty = BindableProperty.Create(
            nameof(TabHeight), typeof(double), typeof(SfTabView), 48d, propertyChanged: (b, o, n) => ((SfTabView)b).Arrange());

        // The shown parts, the row of titles and then the selected item's content: the children of the one layout the template makes.
        // (Kept as a list, not as the layout itself, so the phone does not name the layout after this field.)
        readonly IList<View> _parts;
        readonly IList<View> _titles;

        public SfTabView()
        {
            var titles = new StackLayout { Orientation = StackOrientation.Horizontal };
            _titles = titles.Children;
            var layout = new StackLayout { Spacing = 0, Children = { titles } };
            _parts = layout.Children;
            ControlTemplate = new ControlTemplate(() => layout);
            Items.CollectionChanged += OnItemsChanged;
        }

        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public TabItemCollection Items { get; } = new TabItemCollection();

        // Setting it, from code, a binding or a tap on a title, shows that item's content and raises SelectionChanged.
        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        // 0 hides the row of titles.
        public double TabHeight
        {
            get => (double)GetValue(TabHeightProperty);
            set => SetValue(TabHeightProperty, value);
        }

        // How the tabs would be drawn and swiped; nothing is.
        public double VisibleHeaderCount { get; set; } = -1;
        public bool EnableSwiping { get; set; } = true;
        public OverflowMode OverflowMode { get; set; }
        public SelectionIndicatorSettings SelectionIndicatorSettings { get; set; } = new SelectionIndicatorSettings();

        // A template's root does not inherit the BindingContext by itself; the shown parts and the items should.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in ((IElementController)this).LogicalChildren)
                SetInheritedBindingContext(child, BindingContext);
            foreach (var item in Items)
                SetInheritedBindingContext(item, BindingContext);
        }

        static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var tabView = (SfTabView)bindable;
            tabView.Arrange();
            tabView.SelectionChanged?.Invoke(tabView, new SelectionChangedEventArgs((int)newValue));
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (SfTabItem item in e.OldItems ?? Array.Empty<SfTabItem>())
                item.PropertyChanged -= OnItemPropertyChanged;
            foreach (SfTabItem item in e.NewItems ?? Array.Empty<SfTabItem>())
            {
                item.PropertyChanged += OnItemPropertyChanged;
                SetInheritedBindingContext(item, BindingContext);
            }
            _titles.Clear();
            for (var i = 0; i < Items.Count; i++)
            {
                var index = i;
                var title = new Label();
                title.SetBinding(Label.TextProperty, new Binding(nameof(SfTabItem.Title), source: Items[i]));
                var tap = new TapGestureRecognizer();
                tap.Tapped += (s, a) => SelectedIndex = index;
                title.GestureRecognizers.Add(tap);
                _titles.Add(title);
            }
            Arrange();
        }

        void OnItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(SfTabItem.Content))
                Arrange();
        }

        // Shows the row of titles unless TabHeight is 0, and the selected item's content below it.
        void Arrange()
        {
            _parts[0].IsVisible = TabHeight > 0;
            var index = SelectedIndex;
            var content = index >= 0 && index < Items.Count ? Items[index].Content : null;
            if (_parts.Count > 1 && _parts[1] != content)
                _parts.RemoveAt(1);
            if (content != null && _parts.Count == 1)
                _parts.Add(content);
        }
    }
}
