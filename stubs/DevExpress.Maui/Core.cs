// Stand-in for DevExpress.Maui's core (namespaces DevExpress.Maui, .Core, .Core.Internal): the UseDevExpress call, theme colours,
// DX buttons, borders, images, separators and layouts, and the row plumbing the stand-in's lists share. Appearance is kept, never drawn.
using System.Collections;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Hosting;

namespace DevExpress.Maui
{
    public static class MauiAppBuilderExtensions
    {
        /// <summary>
        /// Returns the builder with nothing registered and ignores useLocalization, whereas
        /// DevExpress's UseDevExpress registers the handlers its controls need to render.
        /// </summary>
        public static MauiAppBuilder UseDevExpress(this MauiAppBuilder builder, bool useLocalization = false) => builder;
    }
}

namespace DevExpress.Maui.Core
{
    public enum ThemeColor
    {
        Primary, OnPrimary, PrimaryContainer, Secondary, SecondaryContainer, OnSecondaryContainer, Tertiary, Surface, OnSurface, SurfaceVariant,
        OnSurfaceVariant, SurfaceContainer, SurfaceContainerHighest, Background, OnBackground, Outline, OutlineVariant, Error, OnError
    }

    public enum DataSortOrder { None, Ascending, Descending }

    public enum Dock { Left, Top, Right, Bottom }

    public enum DXButtonType { Filled, Text, ToolButton }

    [ContentProperty(nameof(Key))]
    public class ThemeColorExtension : IMarkupExtension<Color>
    {
        public ThemeColor Key { get; set; }

        /// <summary>
        /// Each key maps to a fixed colour whatever theme the app uses, and any key not listed,
        /// such as Secondary or PrimaryContainer, gives gray. DevExpress's ThemeColor extension
        /// resolves the colour from the active theme instead.
        /// </summary>
        public Color ProvideValue(IServiceProvider serviceProvider) => Key switch
        {
            ThemeColor.Primary or ThemeColor.Tertiary => Color.FromArgb("#6750A4"),
            ThemeColor.OnPrimary or ThemeColor.OnError or ThemeColor.Surface or ThemeColor.Background => Colors.White,
            ThemeColor.OnSurface or ThemeColor.OnBackground => Color.FromArgb("#1C1B1F"),
            ThemeColor.OnSurfaceVariant or ThemeColor.Outline => Color.FromArgb("#49454F"),
            ThemeColor.SurfaceContainer or ThemeColor.SurfaceContainerHighest or ThemeColor.SurfaceVariant or ThemeColor.OutlineVariant => Color.FromArgb("#E7E0EC"),
            ThemeColor.Error => Color.FromArgb("#B3261E"),
            _ => Colors.Gray
        };

        object IMarkupExtension.ProvideValue(IServiceProvider serviceProvider) => ProvideValue(serviceProvider);
    }

    [ContentProperty(nameof(Content))]
    public class DXContentPresenter : View
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(DXContentPresenter), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(DXContentPresenter), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty IconColorProperty = BindableProperty.Create(nameof(IconColor), typeof(Color), typeof(DXContentPresenter));

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public Color IconColor { get => (Color)GetValue(IconColorProperty); set => SetValue(IconColorProperty, value); }
        public double IconWidth { get; set; }
        public double IconHeight { get; set; }
        public double IconIndent { get; set; }
        public Dock IconPlacement { get; set; }
        public Thickness Padding { get; set; }
        public CornerRadius CornerRadius { get; set; }
        public double FontSize { get; set; }
        public FontAttributes FontAttributes { get; set; }
        public TextAlignment HorizontalContentAlignment { get; set; }
    }

    public class DXButtonBase : DXContentPresenter
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(DXButtonBase));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(DXButtonBase));

        public ICommand Command { get => (ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public bool UseRippleEffect { get; set; } = true;

        public event EventHandler Tap;
        public event EventHandler Clicked;

        public void SendClicked()
        {
            if (!IsEnabled)
            {
                return;
            }
            Tap?.Invoke(this, EventArgs.Empty);
            Clicked?.Invoke(this, EventArgs.Empty);
            if (Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
        }
    }

    public class DXButton : DXButtonBase
    {
        public DXButtonType ButtonType { get; set; }
    }

    public class DXBorder : ContentView
    {
        public static readonly BindableProperty CornerRadiusProperty = BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(DXBorder));

        public CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
    }

    public class DXImage : View
    {
        public static readonly BindableProperty SourceProperty = BindableProperty.Create(nameof(Source), typeof(ImageSource), typeof(DXImage), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty TintColorProperty = BindableProperty.Create(nameof(TintColor), typeof(Color), typeof(DXImage));

        public ImageSource Source { get => (ImageSource)GetValue(SourceProperty); set => SetValue(SourceProperty, value); }
        public Color TintColor { get => (Color)GetValue(TintColorProperty); set => SetValue(TintColorProperty, value); }
    }

    public class DXSeparator : View
    {
        public static readonly BindableProperty CapMarginProperty = BindableProperty.Create(nameof(CapMargin), typeof(Thickness), typeof(DXSeparator));

        public Thickness CapMargin { get => (Thickness)GetValue(CapMarginProperty); set => SetValue(CapMarginProperty, value); }
        public StackOrientation Orientation { get; set; }
    }

    public class DXStackLayout : Layout
    {
        public StackOrientation Orientation { get; set; }
    }

    public class DXDockLayout : Layout
    {
        public double VerticalSpacing { get; set; }
        public bool StretchLastItem { get; set; } = true;
    }
}

namespace DevExpress.Maui.Core.Internal
{
    public interface IDXInput
    {
        void Input(string text);
    }

    public sealed class SizeWithSingleValueTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);

        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) =>
            TypeDescriptor.GetConverter(typeof(Thickness)).ConvertFromInvariantString((string)value);
    }

    public sealed class DXRow
    {
        internal DXRow(object item, object value, string text, bool isGroupRow)
        {
            Item = item;
            Value = value;
            Text = text;
            IsGroupRow = isGroupRow;
        }

        public object Item { get; }
        public object Value { get; }
        public string Text { get; }
        public bool IsGroupRow { get; }
        public bool IsExpanded { get; internal set; }
        public View View { get; internal set; }
    }

    public abstract class DXItemsViewBase : View
    {
        public static readonly BindableProperty ItemsSourceProperty = BindableProperty.Create(nameof(ItemsSource), typeof(IEnumerable), typeof(DXItemsViewBase),
            propertyChanged: (b, o, n) => ((DXItemsViewBase)b).OnItemsSourceChanged(o as INotifyCollectionChanged, n as INotifyCollectionChanged));
        public static readonly BindableProperty FilterStringProperty = BindableProperty.Create(nameof(FilterString), typeof(string), typeof(DXItemsViewBase), propertyChanged: Rebuild);
        public static readonly BindableProperty IsRefreshingProperty = BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(DXItemsViewBase), false, BindingMode.TwoWay);

        readonly List<DXRow> _rows = new();
        Dictionary<object, List<(DataTemplate Template, View View)>> _views = new(ReferenceEqualityComparer.Instance);
        Dictionary<object, List<(DataTemplate Template, View View)>> _next;

        public IEnumerable ItemsSource { get => (IEnumerable)GetValue(ItemsSourceProperty); set => SetValue(ItemsSourceProperty, value); }
        public string FilterString { get => (string)GetValue(FilterStringProperty); set => SetValue(FilterStringProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public bool IsPullToRefreshEnabled { get; set; }
        public IReadOnlyList<DXRow> Rows => _rows;

        public event EventHandler PullToRefresh;

        public void RaisePullToRefresh()
        {
            IsRefreshing = true;
            PullToRefresh?.Invoke(this, EventArgs.Empty);
        }

        public abstract void RaiseTap(int rowIndex);

        protected abstract void BuildRows(List<DXRow> rows, List<object> items);

        protected static void Rebuild(BindableObject bindable, object oldValue, object newValue) => ((DXItemsViewBase)bindable).Rebuild();

        protected void Toggle(HashSet<object> keys, object key)
        {
            if (!keys.Remove(key))
            {
                keys.Add(key);
            }
            Rebuild();
        }

        protected void Rebuild()
        {
            foreach (var row in _rows.Where(r => r.View != null))
            {
                RemoveLogicalChild(row.View);
            }
            _rows.Clear();
            _next = new(ReferenceEqualityComparer.Instance);
            BuildRows(_rows, DXData.Filter(ItemsSource?.Cast<object>() ?? Enumerable.Empty<object>(), FilterString).ToList());
            _views = _next;
            foreach (var row in _rows.Where(r => r.View != null))
            {
                AddLogicalChild(row.View);
            }
        }

        protected View CreateView(DataTemplate template, object item, object context)
        {
            if (template == null)
            {
                return null;
            }
            View view = null;
            if (item != null && _views.TryGetValue(item, out var cached) && cached.FindIndex(c => c.Template == template) is var i and >= 0)
            {
                view = cached[i].View;
                cached.RemoveAt(i);
            }
            view ??= ItemViewsBuilder.CreateView(template, context, this) as View;
            if (item != null && view != null)
            {
                if (!_next.TryGetValue(item, out var list))
                {
                    _next[item] = list = new();
                }
                list.Add((template, view));
            }
            return view;
        }

        void OnItemsSourceChanged(INotifyCollectionChanged oldSource, INotifyCollectionChanged newSource)
        {
            if (oldSource != null)
            {
                oldSource.CollectionChanged -= OnCollectionChanged;
            }
            if (newSource != null)
            {
                newSource.CollectionChanged += OnCollectionChanged;
            }
            Rebuild();
        }

        void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e) => Rebuild();
    }

    internal static class DXData
    {
        public static object Get(object item, string member, bool self = false)
        {
            if (item == null || string.IsNullOrEmpty(member))
            {
                return self ? item : null;
            }
            var property = item.GetType().GetProperties().FirstOrDefault(p => p.Name == member && p.GetIndexParameters().Length == 0);
            return property != null ? property.GetValue(item) : self ? item : null;
        }

        public static string Text(object value) => value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value?.ToString() ?? "";

        public static bool Same(object a, object b) => Equals(a, b) || (a != null && b != null && Text(a) == Text(b));

        public static int Compare(object a, object b) =>
            a is IComparable c && b != null && a.GetType() == b.GetType() ? c.CompareTo(b) : string.Compare(Text(a), Text(b), StringComparison.CurrentCultureIgnoreCase);

        /// <summary>
        /// Only a small part of the DevExpress criteria language is understood here: calls of the
        /// form Name([Field], 'text') combined with AND, OR, NOT and parentheses. StartsWith and
        /// EndsWith are recognised, any other function name acts as Contains, and operators such as
        /// = or &gt; are not parsed. DevExpress evaluates its full criteria syntax. A filter that
        /// runs out of tokens returns every item unfiltered.
        /// </summary>
        public static IEnumerable<object> Filter(IEnumerable<object> items, string filter)
        {
            try
            {
                return string.IsNullOrWhiteSpace(filter) ? items : items.Where(new Criteria(filter).Parse());
            }
            catch (ArgumentOutOfRangeException)
            {
                return items;
            }
        }

        sealed class Criteria
        {
            readonly List<string> _tokens;
            int _pos;

            public Criteria(string text)
            {
                _tokens = Regex.Matches(text, @"\[[^\]]*\]|'(?:[^']|'')*'|[(),]|[^\s(),'\[]+").Select(m => m.Value).ToList();
            }

            public Func<object, bool> Parse() => Or();

            bool Take(string token)
            {
                if (_pos < _tokens.Count && string.Equals(_tokens[_pos], token, StringComparison.OrdinalIgnoreCase))
                {
                    _pos++;
                    return true;
                }
                return false;
            }

            Func<object, bool> Or()
            {
                var left = And();
                while (Take("OR"))
                {
                    var (a, b) = (left, And());
                    left = x => a(x) || b(x);
                }
                return left;
            }

            Func<object, bool> And()
            {
                var left = Unary();
                while (Take("AND"))
                {
                    var (a, b) = (left, Unary());
                    left = x => a(x) && b(x);
                }
                return left;
            }

            Func<object, bool> Unary()
            {
                if (Take("NOT"))
                {
                    var inner = Unary();
                    return x => !inner(x);
                }
                if (Take("("))
                {
                    var inner = Or();
                    Take(")");
                    return inner;
                }
                var function = _tokens[_pos++];
                Take("(");
                var field = _tokens[_pos++].Trim('[', ']');
                Take(",");
                var quoted = _tokens[_pos++];
                var text = quoted.Length >= 2 ? quoted[1..^1].Replace("''", "'") : quoted;
                Take(")");
                Func<string, bool> test = function.ToLowerInvariant() switch
                {
                    "startswith" => s => s.StartsWith(text, StringComparison.CurrentCultureIgnoreCase),
                    "endswith" => s => s.EndsWith(text, StringComparison.CurrentCultureIgnoreCase),
                    _ => s => s.Contains(text, StringComparison.CurrentCultureIgnoreCase)
                };
                return x => test(Text(Get(x, field)));
            }
        }
    }
}
