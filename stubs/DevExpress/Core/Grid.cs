/*
 * Stand-in for the DevExpress grid (DevExpress.Xpf.Grid): a GridControl that shows its rows in a
 * plain WPF DataGrid, columns addressed by field name with an auto-filter value kept live, rows
 * found by handle, and a TableView that raises RowDoubleClick and answers hit tests.
 */
using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Markup;
using System.Windows.Media;

namespace DevExpress.Xpf.Grid
{
    /// <summary>
    /// One grid column, bound to the row property named FieldName.
    /// </summary>
    public class GridColumn : FrameworkContentElement
    {
        internal DataGridColumn Column;
        internal GridControl Owner;

        /// <summary>
        /// XAML builds a column top-down: it joins the grid before its attributes are set, so the
        /// field name and header are passed on to the shown column when they arrive.
        /// </summary>
        public string FieldName
        {
            get => p_FieldName;
            set
            {
                p_FieldName = value;
                if (Column is DataGridBoundColumn bound)
                    bound.Binding = MakeBinding();
                if (Column != null && p_Header == null)
                    Column.Header = value;
            }
        }
        private string p_FieldName;

        public object Header
        {
            get => p_Header;
            set
            {
                p_Header = value;
                if (Column != null)
                    Column.Header = value ?? FieldName;
            }
        }
        private object p_Header;

        /// <summary>
        /// A read-only column shows its values without letting them be edited.
        /// </summary>
        public bool ReadOnly
        {
            get => p_ReadOnly;
            set
            {
                p_ReadOnly = value;
                if (Column is DataGridBoundColumn bound)
                {
                    bound.IsReadOnly = value;
                    bound.Binding = MakeBinding();
                }
            }
        }
        private bool p_ReadOnly;

        /// <summary>
        /// Whether the column is shown.
        /// </summary>
        public bool Visible
        {
            get => p_Visible;
            set
            {
                p_Visible = value;
                if (Column != null)
                    Column.Visibility = value ? Visibility.Visible : Visibility.Collapsed;
            }
        }
        private bool p_Visible = true;

        /// <summary>
        /// Rows whose FieldName value differs from this are hidden, again whenever a row's value
        /// changes; null shows all.
        /// </summary>
        public object AutoFilterValue
        {
            get => p_AutoFilterValue;
            set
            {
                p_AutoFilterValue = value;
                Owner?.ApplyFilter();
            }
        }
        private object p_AutoFilterValue;

        /// <summary>
        /// The column's place among the shown columns.
        /// </summary>
        public int ActualVisibleIndex => Column?.DisplayIndex ?? -1;

        private Binding MakeBinding()
        {
            return new Binding(FieldName) { Mode = ReadOnly ? BindingMode.OneWay : BindingMode.TwoWay };
        }

        internal virtual DataGridColumn CreateColumn()
        {
            return new DataGridTextColumn { Binding = MakeBinding(), Header = Header ?? FieldName, IsReadOnly = ReadOnly, Visibility = Visible ? Visibility.Visible : Visibility.Collapsed };
        }
    }

    /// <summary>
    /// The grid's columns, also found by field name.
    /// </summary>
    public class GridColumnCollection : ObservableCollection<GridColumn>
    {
        public GridColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);
    }

    public enum TableViewHitTest
    {
        None,
        RowIndicator,
        RowCell,
        ColumnHeader
    }

    /// <summary>
    /// What lies under a point of the grid.
    /// </summary>
    public class TableViewHitInfo
    {
        public TableViewHitTest HitTest { get; internal set; }
        public GridColumn Column { get; internal set; }
        public int RowHandle { get; internal set; } = -1;
    }

    public class RowDoubleClickEventArgs : RoutedEventArgs
    {
    }

    public delegate void RowDoubleClickEventHandler(object sender, RowDoubleClickEventArgs e);

    /// <summary>
    /// The grid's table view: row double-clicks and hit tests.
    /// </summary>
    public class TableView : FrameworkContentElement
    {
        internal GridControl Grid;

        public event RowDoubleClickEventHandler RowDoubleClick;

        /// <summary>
        /// XAML joins the view to its grid before setting this, so the grid is told here too.
        /// </summary>
        public bool AllowEditing
        {
            get => p_AllowEditing;
            set
            {
                p_AllowEditing = value;
                if (Grid != null)
                    Grid.Inner.IsReadOnly = !value;
            }
        }
        private bool p_AllowEditing = true;

        /// <summary>
        /// Walks up from the element to the cell or row header it lies in.
        /// </summary>
        public TableViewHitInfo CalcHitInfo(DependencyObject d)
        {
            var info = new TableViewHitInfo();
            for (; d != null; d = d is Visual || d is System.Windows.Media.Media3D.Visual3D ? VisualTreeHelper.GetParent(d) : LogicalTreeHelper.GetParent(d))
            {
                if (d is DataGridCell cell)
                {
                    info.HitTest = TableViewHitTest.RowCell;
                    info.Column = Grid?.Columns.FirstOrDefault(c => c.Column == cell.Column);
                    break;
                }
                if (d is DataGridRowHeader)
                {
                    info.HitTest = TableViewHitTest.RowIndicator;
                    info.Column = Grid?.Columns.OrderBy(c => c.ActualVisibleIndex).FirstOrDefault();
                    break;
                }
                if (d is DataGridColumnHeader)
                {
                    info.HitTest = TableViewHitTest.ColumnHeader;
                    break;
                }
                if (d is DataGridRow row)
                {
                    info.RowHandle = row.GetIndex();
                }
            }
            if (info.HitTest != TableViewHitTest.None && info.RowHandle < 0)
            {
                var row = FindParent<DataGridRow>(d);
                info.RowHandle = row?.GetIndex() ?? -1;
            }
            return info;
        }

        /// <summary>
        /// Sizes every column to its content.
        /// </summary>
        public void BestFitColumns()
        {
            foreach (var c in Grid?.Inner.Columns ?? Enumerable.Empty<DataGridColumn>())
                c.Width = DataGridLength.Auto;
        }

        internal void RaiseRowDoubleClick()
        {
            RowDoubleClick?.Invoke(this, new RowDoubleClickEventArgs());
        }

        private static T FindParent<T>(DependencyObject d) where T : DependencyObject
        {
            while (d != null && !(d is T))
                d = d is Visual ? VisualTreeHelper.GetParent(d) : null;
            return d as T;
        }
    }

    /// <summary>
    /// A data grid: rows from ItemsSource, columns by field name, one table view.
    /// </summary>
    [ContentProperty("Columns")]
    public class GridControl : ContentControl
    {
        internal readonly DataGrid Inner = new DataGrid { AutoGenerateColumns = false, CanUserAddRows = false };

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(GridControl), new PropertyMetadata(null, (d, e) => ((GridControl)d).OnItemsSource()));
        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(GridControl), new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault));

        public GridControl()
        {
            Content = Inner;
            Columns.CollectionChanged += OnColumnsChanged;
            Inner.SetBinding(DataGrid.SelectedItemProperty, new Binding("SelectedItem") { Source = this, Mode = BindingMode.TwoWay });
            Inner.MouseDoubleClick += (s, e) =>
            {
                var hit = View?.CalcHitInfo(e.OriginalSource as DependencyObject);
                if (hit != null && hit.RowHandle >= 0)
                    View.RaiseRowDoubleClick();
            };
        }

        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public object SelectedItem
        {
            get => GetValue(SelectedItemProperty);
            set => SetValue(SelectedItemProperty, value);
        }

        public GridColumnCollection Columns { get; } = new GridColumnCollection();

        public TableView View
        {
            get => p_View;
            set
            {
                p_View = value;
                if (value != null)
                {
                    value.Grid = this;
                    AddLogicalChild(value);
                    Inner.IsReadOnly = !value.AllowEditing;
                }
            }
        }
        private TableView p_View;

        /// <summary>
        /// The row object under a row handle (a hit test's RowHandle: the row's place among the
        /// shown rows); null for a handle with no row.
        /// </summary>
        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < Inner.Items.Count ? Inner.Items[rowHandle] : null;
        }

        private void OnItemsSource()
        {
            Inner.ItemsSource = ItemsSource;
            ApplyFilter();
        }

        private void OnColumnsChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            foreach (GridColumn c in e.OldItems ?? new GridColumn[0])
                Inner.Columns.Remove(c.Column);
            foreach (GridColumn c in e.NewItems ?? new GridColumn[0])
            {
                c.Owner = this;
                AddLogicalChild(c);
                c.Column = c.CreateColumn();
                Inner.Columns.Add(c.Column);
            }
        }

        /// <summary>
        /// Shows only the rows whose column values equal every column's AutoFilterValue. A row whose
        /// filtered value changes is filtered again (live filtering on the filtered fields).
        /// </summary>
        internal void ApplyFilter()
        {
            if (ItemsSource == null)
                return;
            var filters = Columns.Where(c => c.AutoFilterValue != null).ToList();
            ICollectionView view = CollectionViewSource.GetDefaultView(ItemsSource);
            view.Filter = filters.Count == 0 ? null : new Predicate<object>(row =>
                filters.All(c => Equals(row?.GetType().GetProperty(c.FieldName)?.GetValue(row), c.AutoFilterValue)));
            if (view is ICollectionViewLiveShaping live && live.CanChangeLiveFiltering)
            {
                live.LiveFilteringProperties.Clear();
                filters.ForEach(c => live.LiveFilteringProperties.Add(c.FieldName));
                live.IsLiveFiltering = true;
            }
        }
    }
}
