// Stands in for Syncfusion.XForms.ComboBox.SfComboBox: a choice of one item of DataSource, shown as its text; nothing is drawn.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;

namespace Syncfusion.XForms.ComboBox
{
    public class SfComboBox : View
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(
            nameof(DataSource), typeof(IEnumerable), typeof(SfComboBox), null, propertyChanged: OnDataSourceChanged);

        public static readonly BindableProperty DisplayMemberPathProperty = BindableProperty.Create(
            nameof(DisplayMemberPath), typeof(string), typeof(SfComboBox), null,
            propertyChanged: (b, o, n) => ((SfComboBox)b).Select(((SfComboBox)b).SelectedItem));

        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(
            nameof(SelectedItem), typeof(object), typeof(SfComboBox), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) => ((SfComboBox)b).Select(n));

        public static readonly BindableProperty SelectedIndexProperty = BindableProperty.Create(
            nameof(SelectedIndex), typeof(int), typeof(SfComboBox), -1, BindingMode.TwoWay, propertyChanged: OnSelectedIndexChanged);

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text), typeof(string), typeof(SfComboBox), null, BindingMode.TwoWay, propertyChanged: OnTextChanged);

        object _current;
        bool _syncing;

        // Raised whenever the selected item changes, by the user, from code or through a binding.
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        public IEnumerable DataSource
        {
            get => (IEnumerable)GetValue(DataSourceProperty);
            set => SetValue(DataSourceProperty, value);
        }

        // The items' property whose value is their text; their ToString() when it is not set.
        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public int SelectedIndex
        {
            get => (int)GetValue(SelectedIndexProperty);
            set => SetValue(SelectedIndexProperty, value);
        }

        // The selected item's text. Setting it, as typing does, selects the item with that text, or none.
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        static void OnDataSourceChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var combo = (SfComboBox)bindable;
            var items = combo.Items();
            if (combo.SelectedItem != null)
                combo.Select(items.Contains(combo.SelectedItem) ? combo.SelectedItem : null);
            else if (combo.SelectedIndex >= 0 && items.Count > 0)
                combo.Select(combo.SelectedIndex < items.Count ? items[combo.SelectedIndex] : null);
        }

        // An index set before there are items waits for them.
        static void OnSelectedIndexChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var combo = (SfComboBox)bindable;
            var items = combo.Items();
            var index = (int)newValue;
            if (combo._syncing || index >= 0 && items.Count == 0) return;
            combo.Select(index >= 0 && index < items.Count ? items[index] : null);
        }

        static void OnTextChanged(BindableObject bindable, object oldValue, object newValue)
        {
            var combo = (SfComboBox)bindable;
            if (combo._syncing) return;
            var items = combo.Items();
            var index = items.FindIndex(item => combo.TextOf(item) == (string)newValue);
            combo.Select(index < 0 ? null : items[index], keepText: true);
        }

        // Makes SelectedItem, SelectedIndex and Text agree on item (which may be missing from DataSource).
        void Select(object item, bool keepText = false)
        {
            if (_syncing) return;
            _syncing = true;
            try
            {
                SelectedItem = item;
                SelectedIndex = item == null ? -1 : Items().IndexOf(item);
                if (!keepText)
                    Text = item == null ? null : TextOf(item);
            }
            finally
            {
                _syncing = false;
            }
            if (Equals(_current, item)) return;
            _current = item;
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(item));
        }

        List<object> Items() => DataSource?.Cast<object>().ToList() ?? new List<object>();

        string TextOf(object item) =>
            (string.IsNullOrEmpty(DisplayMemberPath) ? item : item?.GetType().GetProperty(DisplayMemberPath)?.GetValue(item))?.ToString();
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        internal SelectionChangedEventArgs(object value) => Value = value;

        // The item selected now, or null.
        public object Value { get; }
    }
}
