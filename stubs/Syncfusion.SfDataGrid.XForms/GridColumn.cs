// Stands in for Syncfusion.SfDataGrid.XForms.GridColumn and its kinds: what a column's cells show, and its title.
using Xamarin.Forms;
using Xamarin.Forms.Internals;

namespace Syncfusion.SfDataGrid.XForms
{
    public class GridColumn : BindableObject
    {
        public static readonly BindableProperty MappingNameProperty = BindableProperty.Create(
            nameof(MappingName), typeof(string), typeof(GridColumn), null);

        public static readonly BindableProperty HeaderTextProperty = BindableProperty.Create(
            nameof(HeaderText), typeof(string), typeof(GridColumn), null);

        BindingBase _displayBinding;

        // The item's property that the cell shows.
        public string MappingName
        {
            get => (string)GetValue(MappingNameProperty);
            set => SetValue(MappingNameProperty, value);
        }

        // The column's title in the header row; MappingName when it is not set.
        public string HeaderText
        {
            get => (string)GetValue(HeaderTextProperty);
            set => SetValue(HeaderTextProperty, value);
        }

        // How the cell shows the item, instead of MappingName's value as it is. (A plain property: in XAML,
        // DisplayBinding="{Binding ...}" gives the binding itself.)
        public BindingBase DisplayBinding
        {
            get => _displayBinding;
            set
            {
                _displayBinding = value;
                OnPropertyChanged();
            }
        }

        // A cell whose BindingContext is its row's item.
        internal virtual View CreateCell()
        {
            var label = new Label();
            // A binding serves one target only, so each cell gets its own copy.
            if (DisplayBinding is Binding b)
                label.SetBinding(Label.TextProperty, new Binding(b.Path, b.Mode, b.Converter, b.ConverterParameter, b.StringFormat, b.Source)
                {
                    FallbackValue = b.FallbackValue,
                    TargetNullValue = b.TargetNullValue
                });
            else if (DisplayBinding != null)
                label.SetBinding(Label.TextProperty, DisplayBinding);
            else if (MappingName != null)
                label.SetBinding(Label.TextProperty, MappingName);
            return label;
        }
    }

    public class GridTextColumn : GridColumn
    {
    }

    // A column whose cells are made from CellTemplate.
    public class GridTemplateColumn : GridColumn
    {
        public static readonly BindableProperty CellTemplateProperty = BindableProperty.Create(
            nameof(CellTemplate), typeof(DataTemplate), typeof(GridTemplateColumn), null);

        public DataTemplate CellTemplate
        {
            get => (DataTemplate)GetValue(CellTemplateProperty);
            set => SetValue(CellTemplateProperty, value);
        }

        internal override View CreateCell()
        {
#pragma warning disable CS0612 // IDataTemplate, obsolete, is the one public way to see that a template is empty
            var made = ((IDataTemplate)CellTemplate)?.LoadTemplate == null ? null : CellTemplate.CreateContent();
#pragma warning restore CS0612
            if (made is ViewCell cell)
            {
                var view = cell.View;
                cell.View = null;
                return view;
            }
            return made as View ?? base.CreateCell();
        }
    }
}
