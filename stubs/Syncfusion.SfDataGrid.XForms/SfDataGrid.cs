// Stands in for Syncfusion.SfDataGrid.XForms.SfDataGrid: a header row of column titles, then a row per item with a cell per column; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using Xamarin.Forms;

namespace Syncfusion.SfDataGrid.XForms
{
    public class SfDataGrid : TemplatedView
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(
            nameof(ItemsSource), typeof(IEnumerable), typeof(SfDataGrid), null, propertyChanged: OnItemsSourceChanged);

        public static readonly BindableProperty GridStyleProperty = BindableProperty.Create(
            nameof(GridStyle), typeof(DataGridStyle), typeof(SfDataGrid), null, propertyChanged: (b, o, n) => ((SfDataGrid)b).Rebuild(),
            defaultValueCreator: _ => new DataGridStyle());

        // The shown rows, the header first: the children of the one layout the template makes.
        // (Kept as a list, not as the layout itself, so the phone does not name the layout after this field.)
        readonly IList<View> _rows;
        INotifyCollectionChanged _observed;

        public SfDataGrid()
        {
            var layout = new StackLayout { Spacing = 0 };
            _rows = layout.Children;
            ControlTemplate = new ControlTemplate(() => layout);
            Columns.CollectionChanged += OnColumnsChanged;
        }

        // Raised as each item's row is made; a handler that sets Handled gives the row e.Style's colours.
        public event EventHandler<QueryRowStyleEventArgs> QueryRowStyle;

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public ObservableCollection<GridColumn> Columns { get; } = new ObservableCollection<GridColumn>();

        public DataGridStyle GridStyle
        {
            get => (DataGridStyle)GetValue(GridStyleProperty);
            set => SetValue(GridStyleProperty, value);
        }

        // A template's root does not inherit the BindingContext by itself; the shown rows and the columns should.
        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in ((IElementController)this).LogicalChildren)
                SetInheritedBindingContext(child, BindingContext);
            foreach (var column in Columns)
                SetInheritedBindingContext(column, BindingContext);
        }

        static void OnItemsSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var grid = (SfDataGrid)bindable;
            if (grid._observed != null)
                grid._observed.CollectionChanged -= grid.OnItemsChanged;
            grid._observed = newValue as INotifyCollectionChanged;
            if (grid._observed != null)
                grid._observed.CollectionChanged += grid.OnItemsChanged;
            grid.Rebuild();
        }

        void OnItemsChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();

        void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (GridColumn column in e.OldItems ?? Array.Empty<GridColumn>())
                column.PropertyChanged -= OnColumnChanged;
            foreach (GridColumn column in e.NewItems ?? Array.Empty<GridColumn>())
            {
                column.PropertyChanged += OnColumnChanged;
                SetInheritedBindingContext(column, BindingContext);
            }
            Rebuild();
        }

        void OnColumnChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (e.PropertyName != BindingContextProperty.PropertyName)
                Rebuild();
        }

        void Rebuild()
        {
            _rows.Clear();
            var style = GridStyle ?? new DataGridStyle();
            var header = new StackLayout { Orientation = StackOrientation.Horizontal, BackgroundColor = style.GetHeaderBackgroundColor() };
            foreach (var column in Columns)
                header.Children.Add(new Label { Text = column.HeaderText ?? column.MappingName, TextColor = style.GetHeaderForegroundColor() });
            _rows.Add(header);
            if (ItemsSource == null) return;
            foreach (var item in ItemsSource)
            {
                var row = new StackLayout { Orientation = StackOrientation.Horizontal, BindingContext = item };
                foreach (var column in Columns)
                    row.Children.Add(column.CreateCell());
                var e = new QueryRowStyleEventArgs(item, new ConditionalStyle { ForegroundColor = style.GetRecordForegroundColor() });
                QueryRowStyle?.Invoke(this, e);
                var rowStyle = e.Handled ? e.Style : new ConditionalStyle { ForegroundColor = style.GetRecordForegroundColor() };
                row.BackgroundColor = rowStyle.BackgroundColor;
                foreach (var cell in row.Children)
                    if (cell is Label label)
                        label.TextColor = rowStyle.ForegroundColor;
                _rows.Add(row);
            }
        }
    }

    public class QueryRowStyleEventArgs : EventArgs
    {
        internal QueryRowStyleEventArgs(object rowData, ConditionalStyle style)
        {
            RowData = rowData;
            Style = style;
        }

        public object RowData { get; }
        public ConditionalStyle Style { get; }
        public bool Handled { get; set; }
    }

    // The colours of one row.
    public class ConditionalStyle
    {
        public Color ForegroundColor { get; set; } = Color.Default;
        public Color BackgroundColor { get; set; } = Color.Default;
    }
}
