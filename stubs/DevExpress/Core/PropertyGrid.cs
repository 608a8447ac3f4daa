/*
 * Stand-in for the DevExpress property grid (DevExpress.Xpf.PropertyGrid): a plain WPF DataGrid
 * listing the browsable properties of SelectedObject by category and display name, with an
 * editable value column written back through the property's type converter once the edited cell
 * loses focus, and read again when the object reports a change.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.PropertyGrid
{
    /// <summary>
    /// One property of the shown object.
    /// </summary>
    public class PropertyRow : INotifyPropertyChanged
    {
        private readonly object owner;
        private readonly PropertyDescriptor prop;

        /// <summary>
        /// The value is read again whenever the owner reports a change of any of its properties.
        /// </summary>
        public PropertyRow(object owner, PropertyDescriptor prop)
        {
            this.owner = owner;
            this.prop = prop;
            if (owner is INotifyPropertyChanged notifying)
                notifying.PropertyChanged += (s, e) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Category => prop.Category;
        public string Name => prop.DisplayName;

        /// <summary>
        /// The value as text; text that does not convert leaves the property as it was.
        /// </summary>
        public string Value
        {
            get => prop.Converter.ConvertToString(prop.GetValue(owner));
            set
            {
                try
                {
                    prop.SetValue(owner, prop.Converter.ConvertFromString(value));
                }
                catch (Exception)
                {
                }
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Value"));
            }
        }
    }

    /// <summary>
    /// Shows and edits the properties of SelectedObject.
    /// </summary>
    public class PropertyGridControl : DataGrid
    {
        public static readonly DependencyProperty SelectedObjectProperty =
            DependencyProperty.Register("SelectedObject", typeof(object), typeof(PropertyGridControl), new PropertyMetadata(null, (d, e) => ((PropertyGridControl)d).Fill()));

        public PropertyGridControl()
        {
            AutoGenerateColumns = false;
            CanUserAddRows = false;
            Columns.Add(new DataGridTextColumn { Header = "Category", Binding = new System.Windows.Data.Binding("Category"), IsReadOnly = true });
            Columns.Add(new DataGridTextColumn { Header = "Name", Binding = new System.Windows.Data.Binding("Name"), IsReadOnly = true });
            Columns.Add(new DataGridTextColumn { Header = "Value", Binding = new System.Windows.Data.Binding("Value") { UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.LostFocus } });
        }

        public object SelectedObject
        {
            get => GetValue(SelectedObjectProperty);
            set => SetValue(SelectedObjectProperty, value);
        }

        private void Fill()
        {
            object obj = SelectedObject;
            ItemsSource = obj == null ? null : TypeDescriptor.GetProperties(obj).Cast<PropertyDescriptor>()
                .Where(p => p.IsBrowsable).Select(p => new PropertyRow(obj, p)).ToList();
        }
    }
}
