// Stand-in for MAUI's templates and list controls (Microsoft.Maui.Controls): DataTemplate, ListView with ViewCell,
// and ItemViewsBuilder, which creates one template view per item (item as BindingContext) and follows collection changes.
using System.Collections;
using System.Collections.Specialized;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls
{
    public class DataTemplate
    {
        public DataTemplate()
        {
        }

        public DataTemplate(Func<object> loadTemplate)
        {
            LoadTemplate = loadTemplate;
        }

        public DataTemplate(Type type)
        {
            Type = type;
        }

        public Func<object> LoadTemplate { get; set; }
        public Type Type { get; }

        /// <summary>
        /// A template with neither a loader nor a type gives null here. MAUI's CreateContent throws
        /// an InvalidOperationException when no loader is set.
        /// </summary>
        public object CreateContent() => LoadTemplate != null ? LoadTemplate() : Type != null ? Routing.CreateInstance(Type) : null;
    }

    public abstract class Cell : Element
    {
    }

    [ContentProperty(nameof(View))]
    public class ViewCell : Cell
    {
        public static readonly BindableProperty ViewProperty = BindableProperty.Create(nameof(View), typeof(View), typeof(ViewCell), propertyChanged: SwapLogicalChild);

        public View View { get => (View)GetValue(ViewProperty); set => SetValue(ViewProperty, value); }
    }

    public class ListView : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(ListView),
            propertyChanged: (b, o, n) => ((ListView)b).Items.ItemsSource = (IEnumerable)n);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(ListView),
            propertyChanged: (b, o, n) => ((ListView)b).Items.ItemTemplate = (DataTemplate)n);
        public static readonly BindableProperty SelectedItemProperty = BindableProperty.Create(nameof(SelectedItem), typeof(object), typeof(ListView), null, BindingMode.OneWayToSource);
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(ListViewSelectionMode), typeof(ListView), ListViewSelectionMode.Single);
        public static readonly BindableProperty HasUnevenRowsProperty = BindableProperty.Create(nameof(HasUnevenRows), typeof(bool), typeof(ListView), false);

        ItemViewsBuilder _items;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public object SelectedItem { get => GetValue(SelectedItemProperty); set => SetValue(SelectedItemProperty, value); }
        public ListViewSelectionMode SelectionMode { get => (ListViewSelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool HasUnevenRows { get => (bool)GetValue(HasUnevenRowsProperty); set => SetValue(HasUnevenRowsProperty, value); }
        public IReadOnlyList<View> ItemViews => Items.Views;
        ItemViewsBuilder Items => _items ??= new ItemViewsBuilder(this);
    }
}

namespace Microsoft.Maui.Controls.Internals
{
    public sealed class ItemViewsBuilder
    {
        readonly Element _owner;
        readonly List<Element> _roots = new();
        IEnumerable _itemsSource;
        DataTemplate _itemTemplate;

        public ItemViewsBuilder(Element owner)
        {
            _owner = owner;
        }

        public event EventHandler Rebuilt;

        public IReadOnlyList<View> Views => _roots.Select(r => r is ViewCell cell ? cell.View : r as View).Where(v => v != null).ToList();

        public IEnumerable ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource is INotifyCollectionChanged oldNotify)
                {
                    oldNotify.CollectionChanged -= OnCollectionChanged;
                }
                _itemsSource = value;
                if (value is INotifyCollectionChanged notify)
                {
                    notify.CollectionChanged += OnCollectionChanged;
                }
                Rebuild();
            }
        }

        public DataTemplate ItemTemplate
        {
            get => _itemTemplate;
            set
            {
                _itemTemplate = value;
                Rebuild();
            }
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.Action == NotifyCollectionChangedAction.Add && e.NewStartingIndex >= 0 && e.NewStartingIndex <= _roots.Count)
            {
                var index = e.NewStartingIndex;
                foreach (var item in e.NewItems)
                {
                    Insert(index++, item);
                }
                Rebuilt?.Invoke(this, EventArgs.Empty);
            }
            else if (e.Action == NotifyCollectionChangedAction.Remove && e.OldStartingIndex >= 0 && e.OldStartingIndex + e.OldItems.Count <= _roots.Count)
            {
                for (var i = 0; i < e.OldItems.Count; i++)
                {
                    Remove(_roots[e.OldStartingIndex]);
                }
                Rebuilt?.Invoke(this, EventArgs.Empty);
            }
            else
            {
                Rebuild();
            }
        }

        public void Rebuild()
        {
            foreach (var root in _roots.ToList())
            {
                Remove(root);
            }
            foreach (var item in _itemsSource?.Cast<object>().ToList() ?? new List<object>())
            {
                Insert(_roots.Count, item);
            }
            Rebuilt?.Invoke(this, EventArgs.Empty);
        }

        void Insert(int index, object item)
        {
            var root = CreateView(_itemTemplate, item, _owner);
            _roots.Insert(index, root);
            _owner.AddLogicalChild(root);
        }

        void Remove(Element root)
        {
            _roots.Remove(root);
            root.BindingContext = null;
            _owner.RemoveLogicalChild(root);
        }

        public static Element CreateView(DataTemplate template, object item, BindableObject container)
        {
            var content = template?.CreateContent() as Element ?? new Label { Text = item?.ToString() };
            content.BindingContext = item;
            return content;
        }
    }
}
