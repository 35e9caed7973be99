// Stands in for Syncfusion.ListView.XForms.SfListView: one row per item made from ItemTemplate, which a tap selects, a swipe opens and a drag moves; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syncfusion.ListView.XForms
{
    public enum SelectionMode
    {
        None,
        Single,
        Multiple
    }

    public enum AutoFitMode
    {
        None,
        Height
    }

    [Flags]
    public enum DragStartMode
    {
        None = 0,
        OnHold = 1,
        OnDragIndicator = 2
    }

    public class SfListView : TemplatedView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfListView), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(
            nameof(ItemTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).Rebuild());

        public static readonly BindableProperty HeaderTemplateProperty = BindableProperty.Create(
            nameof(HeaderTemplate), typeof(DataTemplate), typeof(SfListView), null, propertyChanged: (b, o, n) => ((SfListView)b).Rebuild());

        public static readonly BindableProperty RightSwipeTemplateProperty = BindableProperty.Create(
            nameof(RightSwipeTemplate), typeof(DataTemplate), typeof(SfListView), null);

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(SfListView), null, BindingMode.TwoWay);

        // The shown parts, the header first, then one row per item: the children of the one layout the template makes.
        // (Kept as a list, not as the layout itself, so the phone does not name the layout after this field.)
        readonly IList<View> _parts;
        // The items in the order their rows are shown; a drop reorders them, not ItemsSource.
        readonly List<object> _items = new List<object>();
        bool _hasHeader;
        int _swiped = -1;
        INotifyCollectionChanged _observed;

        public SfListView()
        {
            var layout = new StackLayout { Spacing = 0 };
            _parts = layout.Children;
            ControlTemplate = new ControlTemplate(() => layout);
        }

        public event EventHandler<ItemTappedEventArgs> ItemTapped;
        public event EventHandler<ItemSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<SwipingEventArgs> Swiping;
        public event EventHandler<ResetSwipeEventArgs> SwipeReset;
        public event EventHandler<ItemDraggingEventArgs> ItemDragging;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        // A DataTemplate or a DataTemplateSelector; its content is a View or a ViewCell.
        public DataTemplate ItemTemplate
        {
            get => (DataTemplate)GetValue(ItemTemplateProperty);
            set => SetValue(ItemTemplateProperty, value);
        }

        public DataTemplate HeaderTemplate
        {
            get => (DataTemplate)GetValue(HeaderTemplateProperty);
            set => SetValue(HeaderTemplateProperty, value);
        }

        // Shown beside a row while it is swiped.
        public DataTemplate RightSwipeTemplate
        {
            get => (DataTemplate)GetValue(RightSwipeTemplateProperty);
            set => SetValue(RightSwipeTemplateProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public SelectionMode SelectionMode { get; set; } = SelectionMode.Single;
        public bool AllowSwiping { get; set; }
        public DragStartMode DragStartMode { get; set; }

        // How the rows would be drawn; nothing is.
        public double ItemSize { get; set; } = 40;
        public double HeaderSize { get; set; } = 40;
        public double SwipeOffset { get; set; }
        public AutoFitMode AutoFitMode { get; set; }
        public Color SelectionBackgroundColor { get; set; } = Color.Default;
        public bool IsScrollBarVisible { get; set; } = true;
        public Thickness ItemSpacing { get; set; }
        public Thickness FocusBorderThickness { get; set; }

        // Tells when ItemsSource's collection changes (the rows are already made again by then).
        public global::Syncfusion.DataSource.DataSource DataSource { get; } = new global::Syncfusion.DataSource.DataSource();

        public ListViewAdapter Adapter { get; } = new ListViewAdapter();

        // What a tap on a row does; the phone may call it directly. Single keeps a selected item selected,
        // Multiple lets a second tap clear it, None selects nothing.
        public void TapItem(object item)
        {
            IndexOf(item);
            if (!IsEnabled) return;
            ResetSwipe();
            ItemTapped?.Invoke(this, new ItemTappedEventArgs(item));
            var selected = SelectedItem;
            if (SelectionMode == SelectionMode.None || SelectionMode == SelectionMode.Single && Equals(selected, item))
                return;
            SelectedItem = SelectionMode == SelectionMode.Multiple && Equals(selected, item) ? null : item;
            SelectionChanged?.Invoke(this, new ItemSelectionChangedEventArgs());
        }

        // What swiping a row does when AllowSwiping is set: RightSwipeTemplate's content shows in the row
        // until ResetSwipe, a tap or another swipe. The phone may call it directly.
        public void SwipeItem(object item)
        {
            var index = IndexOf(item);
            if (!AllowSwiping || !IsEnabled) return;
            ResetSwipe();
            var swipe = Create(RightSwipeTemplate, item);
            if (swipe != null)
                ((StackLayout)_parts[Offset + index]).Children.Add(swipe);
            _swiped = index;
            Swiping?.Invoke(this, new SwipingEventArgs(item));
        }

        public void ResetSwipe()
        {
            if (_swiped < 0) return;
            var index = _swiped;
            _swiped = -1;
            var row = (StackLayout)_parts[Offset + index];
            while (row.Children.Count > 1)
                row.Children.RemoveAt(row.Children.Count - 1);
            SwipeReset?.Invoke(this, new ResetSwipeEventArgs(_items[index]));
        }

        // What dragging a row to another place does when DragStartMode allows it; the phone may call it directly.
        // The drop moves the row shown; ItemsSource stays as it is.
        public void DragItem(object item, int newIndex)
        {
            var oldIndex = IndexOf(item);
            if (DragStartMode == DragStartMode.None || !IsEnabled) return;
            newIndex = Math.Max(0, Math.Min(newIndex, _items.Count - 1));
            ResetSwipe();
            ItemDragging?.Invoke(this, new ItemDraggingEventArgs(DragAction.Start, oldIndex, oldIndex));
            ItemDragging?.Invoke(this, new ItemDraggingEventArgs(DragAction.Drop, oldIndex, newIndex));
            if (oldIndex >= _items.Count || !ReferenceEquals(_items[oldIndex], item))
                return; // the handler made the rows again
            var row = _parts[Offset + oldIndex];
            _parts.RemoveAt(Offset + oldIndex);
            _items.RemoveAt(oldIndex);
            _parts.Insert(Offset + newIndex, row);
            _items.Insert(newIndex, item);
        }

        // A template's root does not inherit the BindingContext by itself; the shown parts should.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in ((IElementController)this).LogicalChildren)
                SetInheritedBindingContext(child, BindingContext);
        }

        int Offset => _hasHeader ? 1 : 0;

        int IndexOf(object item)
        {
            var index = _items.IndexOf(item);
            if (index < 0)
                throw new ArgumentException("no row of this list shows " + (item ?? "null"), nameof(item));
            return index;
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var list = (SfListView)bindable;
            if (list._observed != null)
                list._observed.CollectionChanged -= list.OnCollectionChanged;
            list._observed = newValue as INotifyCollectionChanged;
            if (list._observed != null)
                list._observed.CollectionChanged += list.OnCollectionChanged;
            list.Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            Rebuild();
            DataSource.OnSourceChanged();
        }

        // The header, then a row for each item: the template's content in a layout whose BindingContext is the
        // item and which a tap on the row reaches.
        void Rebuild()
        {
            _swiped = -1;
            _items.Clear();
            _parts.Clear();
            var header = Create(HeaderTemplate, BindingContext);
            _hasHeader = header != null;
            if (_hasHeader)
                _parts.Add(header);
            if (ItemsSource == null) return;
            foreach (var item in ItemsSource)
            {
                var row = new StackLayout { Spacing = 0, BindingContext = item };
                var tap = new TapGestureRecognizer();
                tap.Tapped += (sender, e) => TapItem(item);
                row.GestureRecognizers.Add(tap);
                var content = ItemTemplate == null ? new Label { Text = item?.ToString() } : Create(ItemTemplate, item);
                if (content != null)
                    row.Children.Add(content);
                _items.Add(item);
                _parts.Add(row);
            }
        }

        // The template's content (a ViewCell's view); nothing for an empty template.
        View Create(DataTemplate template, object item)
        {
            if (template is DataTemplateSelector selector)
                template = selector.SelectTemplate(item, this);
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

    // What SfListView.Adapter gives. Rows are made again as soon as the items change, so no operation waits in a queue.
    public class ListViewAdapter
    {
        internal ListViewAdapter()
        {
        }

        public void ExecuteQueuedItemOperation()
        {
        }
    }
}
