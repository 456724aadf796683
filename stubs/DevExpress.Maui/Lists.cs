// Stand-in for DevExpress.Maui.CollectionView (DXCollectionView) and DevExpress.Maui.DataGrid (DataGridView with template
// columns): rows from ItemsSource, filtered by FilterString, grouped, one template view per visible row; taps raise the
// app's events and commands with the tapped item. Appearance members are kept, never drawn.
using System.Collections.ObjectModel;
using System.Globalization;
using System.Windows.Input;
using DevExpress.Maui.Core;
using DevExpress.Maui.Core.Internal;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace DevExpress.Maui.CollectionView
{
    public class CollectionViewGestureEventArgs : EventArgs
    {
        public CollectionViewGestureEventArgs(int itemHandle, object item)
        {
            ItemHandle = itemHandle;
            Item = item;
        }

        public int ItemHandle { get; }
        public object Item { get; }
    }

    public class GroupDescription
    {
        public string FieldName { get; set; }
        public DataSortOrder SortOrder { get; set; }
    }

    public class DXCollectionView : DXItemsViewBase
    {
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(DXCollectionView), propertyChanged: Rebuild);
        public static readonly BindableProperty SelectedItemTemplateProperty = BindableProperty.Create(nameof(SelectedItemTemplate), typeof(DataTemplate), typeof(DXCollectionView), propertyChanged: Rebuild);
        public static readonly BindableProperty GroupHeaderTemplateProperty = BindableProperty.Create(nameof(GroupHeaderTemplate), typeof(DataTemplate), typeof(DXCollectionView), propertyChanged: Rebuild);
        public static readonly BindableProperty GroupDescriptionProperty = BindableProperty.Create(nameof(GroupDescription), typeof(GroupDescription), typeof(DXCollectionView), propertyChanged: Rebuild);
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(DXCollectionView), SelectionMode.None);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(DXCollectionView), null, BindingMode.TwoWay,
            propertyChanged: (b, o, n) =>
            {
                if (((DXCollectionView)b).SelectedItemTemplate != null)
                {
                    Rebuild(b, o, n);
                }
            });
        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(DXCollectionView));

        readonly HashSet<object> _collapsed = new();

        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate SelectedItemTemplate { get => (DataTemplate)GetValue(SelectedItemTemplateProperty); set => SetValue(SelectedItemTemplateProperty, value); }
        public DataTemplate GroupHeaderTemplate { get => (DataTemplate)GetValue(GroupHeaderTemplateProperty); set => SetValue(GroupHeaderTemplateProperty, value); }
        public GroupDescription GroupDescription { get => (GroupDescription)GetValue(GroupDescriptionProperty); set => SetValue(GroupDescriptionProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
        public bool AllowGroupCollapse { get; set; }
        public double GroupItemSeparatorThickness { get; set; }
        public Thickness GroupItemSeparatorCapMargin { get; set; }

        public event EventHandler<CollectionViewGestureEventArgs> Tap;

        public override void RaiseTap(int rowIndex)
        {
            var row = Rows[rowIndex];
            if (row.IsGroupRow)
            {
                if (AllowGroupCollapse)
                {
                    Toggle(_collapsed, row.Value ?? this);
                }
                return;
            }
            var handle = Rows.Take(rowIndex).Count(r => !r.IsGroupRow);
            if (SelectionMode != SelectionMode.None)
            {
                SelectedItem = row.Item;
            }
            Tap?.Invoke(this, new CollectionViewGestureEventArgs(handle, row.Item));
            if (TapCommand?.CanExecute(row.Item) == true)
            {
                TapCommand.Execute(row.Item);
            }
        }

        protected override void BuildRows(List<DXRow> rows, List<object> items)
        {
            var group = GroupDescription;
            if (string.IsNullOrEmpty(group?.FieldName))
            {
                rows.AddRange(items.Select(ItemRow));
                return;
            }
            var groups = items.GroupBy(i => DXData.Get(i, group.FieldName)).ToList();
            groups.Sort((a, b) => DXData.Compare(a.Key, b.Key) * (group.SortOrder == DataSortOrder.Descending ? -1 : 1));
            foreach (var g in groups)
            {
                var header = new DXRow(null, g.Key, DXData.Text(g.Key), true) { IsExpanded = !_collapsed.Contains(g.Key ?? this) };
                header.View = CreateView(GroupHeaderTemplate, null, header);
                rows.Add(header);
                if (header.IsExpanded)
                {
                    rows.AddRange(g.Select(ItemRow));
                }
            }
        }

        DXRow ItemRow(object item)
        {
            var selected = SelectionMode != SelectionMode.None && SelectedItemTemplate != null && Equals(item, SelectedItem);
            return new DXRow(item, null, null, false) { View = CreateView(selected ? SelectedItemTemplate : ItemTemplate, item, item) };
        }
    }
}

namespace DevExpress.Maui.DataGrid
{
    /// <summary>
    /// This stub has only Never, while DevExpress's EditorShowMode also has modes that open cell
    /// editors on a tap.
    /// </summary>
    public enum EditorShowMode { Never }

    public enum ColumnGroupInterval { Value, DisplayText }

    public enum DataSummaryType { Count }

    public class CellData
    {
        public CellData(object item)
        {
            Item = item;
        }

        public object Item { get; }
    }

    public class CellAppearance
    {
        public Color BorderColor { get; set; }
        public double HorizontalLineThickness { get; set; }
    }

    public class GroupRowAppearance
    {
        public Color BackgroundColor { get; set; }
    }

    public class GridColumnSummary
    {
        public string FieldName { get; set; }
        public DataSummaryType Type { get; set; }
        public string DisplayFormat { get; set; }
    }

    public abstract class GridColumn
    {
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public double MinWidth { get; set; }
        public bool ShowFilterIcon { get; set; }
        public bool IsGrouped { get; set; }
        public ColumnGroupInterval GroupInterval { get; set; }
        public DataSortOrder SortOrder { get; set; }
        public string GroupCaptionDisplayFormat { get; set; }
        public bool IsVisible { get; set; } = true;
        public bool IsReadOnly { get; set; }
    }

    public class TemplateColumn : GridColumn
    {
        public DataTemplate DisplayTemplate { get; set; }
    }

    [ContentProperty(nameof(Columns))]
    public class DataGridView : DXItemsViewBase
    {
        public static readonly BindableProperty RowTapCommandProperty = BindableProperty.Create(nameof(RowTapCommand), typeof(ICommand), typeof(DataGridView));

        readonly HashSet<object> _toggled = new();
        bool _collapsedByDefault;

        public DataGridView()
        {
            Columns.CollectionChanged += (s, e) => Rebuild();
            GroupSummaries.CollectionChanged += (s, e) => Rebuild();
        }

        public ICommand RowTapCommand { get => (ICommand)GetValue(RowTapCommandProperty); set => SetValue(RowTapCommandProperty, value); }
        public ObservableCollection<GridColumn> Columns { get; } = new();
        public ObservableCollection<GridColumnSummary> GroupSummaries { get; } = new();
        public CellAppearance CellAppearance { get; set; }
        public GroupRowAppearance GroupRowAppearance { get; set; }
        public EditorShowMode EditorShowMode { get; set; }
        public bool IsReadOnly { get; set; }
        public double VerticalLineThickness { get; set; }
        public bool ShowGroupedColumns { get; set; }
        public bool AllowGroupCollapse { get; set; }
        public double ColumnHeaderHeight { get; set; }

        /// <summary>
        /// The recursive argument is ignored, because this stub builds only one level of groups.
        /// </summary>
        public void CollapseAllGroups(bool recursive = false) => SetAllGroups(true);

        public void ExpandAllGroups(bool recursive = false) => SetAllGroups(false);

        public void RefreshData() => Rebuild();

        public override void RaiseTap(int rowIndex)
        {
            var row = Rows[rowIndex];
            if (row.IsGroupRow)
            {
                if (AllowGroupCollapse)
                {
                    Toggle(_toggled, row.Value ?? this);
                }
            }
            else if (RowTapCommand?.CanExecute(row.Item) == true)
            {
                RowTapCommand.Execute(row.Item);
            }
        }

        /// <summary>
        /// Each row is built from the DisplayTemplate of the first visible TemplateColumn only;
        /// other column kinds and any further columns produce nothing. DevExpress's DataGridView
        /// shows a cell for every visible column. Grouping uses only the first grouped column,
        /// whereas DevExpress nests a group level for each grouped column.
        /// </summary>
        protected override void BuildRows(List<DXRow> rows, List<object> items)
        {
            var templates = Columns.OfType<TemplateColumn>().ToList();
            var display = templates.FirstOrDefault(c => c.IsVisible);
            var grouped = Columns.FirstOrDefault(c => c.IsGrouped && !string.IsNullOrEmpty(c.FieldName));
            DXRow ItemRow(object item) => new(item, null, null, false) { View = CreateView(display?.DisplayTemplate, item, new CellData(item)) };
            if (grouped == null)
            {
                rows.AddRange(items.Select(ItemRow));
                return;
            }
            var groups = items.GroupBy(i => DXData.Get(i, grouped.FieldName) is var v && grouped.GroupInterval == ColumnGroupInterval.DisplayText ? DXData.Text(v) : v).ToList();
            if (grouped.SortOrder != DataSortOrder.None)
            {
                groups.Sort((a, b) => DXData.Compare(a.Key, b.Key) * (grouped.SortOrder == DataSortOrder.Descending ? -1 : 1));
            }
            foreach (var g in groups)
            {
                var caption = string.Format(CultureInfo.CurrentCulture, grouped.GroupCaptionDisplayFormat ?? "{0}: {1}", grouped.Caption, DXData.Text(g.Key));
                // Every group summary is formatted with the group's item count whatever its
                // FieldName, since Count is the only DataSummaryType here. DevExpress also
                // computes types such as Sum, Min, Max and Average over the named field.
                var summaries = GroupSummaries.Select(s => string.Format(CultureInfo.CurrentCulture, s.DisplayFormat ?? "Count={0}", g.Count()));
                var header = new DXRow(null, g.Key, string.Join(" ", summaries.Prepend(caption)), true) { IsExpanded = _collapsedByDefault == _toggled.Contains(g.Key ?? this) };
                rows.Add(header);
                if (header.IsExpanded)
                {
                    rows.AddRange(g.Select(ItemRow));
                }
            }
        }

        void SetAllGroups(bool collapsed)
        {
            _collapsedByDefault = collapsed;
            _toggled.Clear();
            Rebuild();
        }
    }
}
