// Stand-in for MAUI's bindings (Microsoft.Maui.Controls): Binding with dotted/indexed paths that listen to
// INotifyPropertyChanged, modes incl. TwoWay, converters, StringFormat, RelativeSource, and MultiBinding.
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls
{
    public interface IValueConverter
    {
        object Convert(object value, Type targetType, object parameter, CultureInfo culture);
        object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture);
    }

    public interface IMultiValueConverter
    {
        object Convert(object[] values, Type targetType, object parameter, CultureInfo culture);
        object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture);
    }

    public enum RelativeBindingSourceMode
    {
        TemplatedParent,
        Self,
        FindAncestor,
        FindAncestorBindingContext
    }

    public sealed class RelativeBindingSource
    {
        public RelativeBindingSource(RelativeBindingSourceMode mode, Type ancestorType = null, int ancestorLevel = 1)
        {
            Mode = mode;
            AncestorType = ancestorType;
            AncestorLevel = ancestorLevel;
        }

        public static RelativeBindingSource Self { get; } = new(RelativeBindingSourceMode.Self);
        public static RelativeBindingSource TemplatedParent { get; } = new(RelativeBindingSourceMode.TemplatedParent);
        public RelativeBindingSourceMode Mode { get; }
        public Type AncestorType { get; }
        public int AncestorLevel { get; }

        internal bool Resolve(BindableObject target, out object source)
        {
            source = null;
            if (Mode == RelativeBindingSourceMode.Self)
            {
                source = target;
                return true;
            }
            // TemplatedParent mode never resolves in this stub, so the binding takes the fallback
            // path through SetFallback. In MAUI, this mode resolves to the control whose
            // ControlTemplate contains the target.
            if (Mode == RelativeBindingSourceMode.TemplatedParent || AncestorType == null)
            {
                return false;
            }
            var byContext = Mode == RelativeBindingSourceMode.FindAncestorBindingContext || !typeof(Element).IsAssignableFrom(AncestorType);
            var level = Math.Max(1, AncestorLevel);
            for (var e = (target as Element)?.Parent; e != null; e = e.Parent)
            {
                var candidate = byContext ? e.BindingContext : e;
                if (candidate != null && AncestorType.IsInstanceOfType(candidate) && --level == 0)
                {
                    source = candidate;
                    return true;
                }
            }
            return false;
        }
    }

    public abstract class BindingBase
    {
        public BindingMode Mode { get; set; }
        public string StringFormat { get; set; }
        public object TargetNullValue { get; set; }
        public object FallbackValue { get; set; }

        internal abstract BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property);

        internal static object Format(string format, object value)
        {
            if (string.IsNullOrEmpty(format) || value == null)
            {
                return value;
            }
            return format.Contains('{') ? string.Format(CultureInfo.CurrentCulture, format, value) : string.Format(CultureInfo.CurrentCulture, "{0:" + format + "}", value);
        }
    }

    public sealed class Binding : BindingBase
    {
        public Binding()
        {
        }

        public Binding(string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, object converterParameter = null, string stringFormat = null, object source = null)
        {
            Path = path;
            Mode = mode;
            Converter = converter;
            ConverterParameter = converterParameter;
            StringFormat = stringFormat;
            Source = source;
        }

        public string Path { get; set; }
        public IValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }
        public object Source { get; set; }

        internal override BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property) => new BindingExpression(this, target, property, null);
    }

    [ContentProperty(nameof(Bindings))]
    public sealed class MultiBinding : BindingBase
    {
        public IList<BindingBase> Bindings { get; set; } = new List<BindingBase>();
        public IMultiValueConverter Converter { get; set; }
        public object ConverterParameter { get; set; }

        internal override BindingExpressionBase CreateExpression(BindableObject target, BindableProperty property) => new MultiBindingExpression(this, target, property);
    }

    internal abstract class BindingExpressionBase
    {
        protected BindingExpressionBase(BindingBase binding, BindableObject target, BindableProperty property)
        {
            Binding = binding;
            Target = target;
            Property = property;
        }

        public BindingBase Binding { get; }
        public BindableObject Target { get; }
        public BindableProperty Property { get; }
        public BindingMode Mode => Binding.Mode == BindingMode.Default ? Property.DefaultBindingMode : Binding.Mode;
        public abstract bool DependsOnTree { get; }
        public abstract void Apply();
        public abstract void Detach();

        public virtual void TargetChanged(object value)
        {
        }

        protected void SetTarget(object value)
        {
            if (value == null && Binding.TargetNullValue != null)
            {
                value = Binding.TargetNullValue;
            }
            if (TypeConversion.TryConvert(value, Property.ReturnType, out var converted))
            {
                Target.SetValueCore(Property, converted, true);
            }
        }

        protected void SetFallback()
        {
            SetTarget(Binding.FallbackValue ?? Property.DefaultValueCreator?.Invoke(Target) ?? Property.DefaultValue);
        }
    }

    internal sealed class BindingExpression : BindingExpressionBase
    {
        readonly Binding _binding;
        readonly Action<bool, object> _sink;
        readonly List<(INotifyPropertyChanged Source, PropertyChangedEventHandler Handler)> _subscriptions = new();
        object _leafOwner;
        string _leafName;
        bool _pushing;

        public BindingExpression(Binding binding, BindableObject target, BindableProperty property, Action<bool, object> sink) : base(binding, target, property)
        {
            _binding = binding;
            _sink = sink;
        }

        public override bool DependsOnTree => _binding.Source is RelativeBindingSource || Property == BindableObject.BindingContextProperty;

        bool ResolveSource(out object source)
        {
            if (_binding.Source is RelativeBindingSource relative)
            {
                return relative.Resolve(Target, out source);
            }
            source = _binding.Source ?? (Property == BindableObject.BindingContextProperty ? (Target as Element)?.Parent?.BindingContext : Target.BindingContext);
            return source != null;
        }

        public override void Apply()
        {
            if (_pushing)
            {
                return;
            }
            Detach();
            var resolved = ResolveSource(out var source);
            if (Mode == BindingMode.OneWayToSource)
            {
                if (resolved)
                {
                    Walk(source, false, out _);
                    Push(Target.GetValue(Property));
                }
                return;
            }
            object value = null;
            var ok = resolved && Walk(source, Mode != BindingMode.OneTime, out value);
            if (_sink != null)
            {
                _sink(ok, value);
                return;
            }
            if (!ok)
            {
                SetFallback();
                return;
            }
            if (_binding.Converter != null)
            {
                value = _binding.Converter.Convert(value, Property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            if (value != null && _binding.StringFormat != null && (Property.ReturnType == typeof(string) || Property.ReturnType == typeof(object)))
            {
                value = BindingBase.Format(_binding.StringFormat, value);
            }
            SetTarget(value);
        }

        internal object Evaluate(out bool ok)
        {
            object value = null;
            ok = ResolveSource(out var source) && Walk(source, false, out value);
            return value;
        }

        bool Walk(object current, bool subscribe, out object value)
        {
            value = null;
            _leafOwner = null;
            _leafName = null;
            var path = (_binding.Path ?? ".").Trim();
            if (path == "." || path.Length == 0)
            {
                value = current;
                return true;
            }
            var parts = path.Split('.');
            for (var i = 0; i < parts.Length; i++)
            {
                if (current == null)
                {
                    return false;
                }
                var part = parts[i].Trim();
                var bracket = part.IndexOf('[');
                var name = bracket < 0 ? part : part[..bracket];
                if (name.Length > 0)
                {
                    if (subscribe)
                    {
                        Subscribe(current, name);
                    }
                    if (i == parts.Length - 1 && bracket < 0)
                    {
                        _leafOwner = current;
                        _leafName = name;
                    }
                    var prop = current.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance);
                    if (prop == null)
                    {
                        return false;
                    }
                    current = prop.GetValue(current);
                }
                while (bracket >= 0)
                {
                    var close = part.IndexOf(']', bracket);
                    var key = part.Substring(bracket + 1, close - bracket - 1).Trim();
                    if (current == null || !TryIndex(current, key, subscribe, out current))
                    {
                        return false;
                    }
                    bracket = part.IndexOf('[', close);
                }
            }
            value = current;
            return true;
        }

        bool TryIndex(object owner, string key, bool subscribe, out object value)
        {
            value = null;
            if (subscribe)
            {
                Subscribe(owner, "Item[]");
            }
            if (owner is IList list && int.TryParse(key, out var index))
            {
                if (index < 0 || index >= list.Count)
                {
                    return false;
                }
                value = list[index];
                return true;
            }
            foreach (var indexer in owner.GetType().GetProperties().Where(p => p.GetIndexParameters().Length == 1))
            {
                if (TypeConversion.TryConvert(key, indexer.GetIndexParameters()[0].ParameterType, out var arg) && arg != null)
                {
                    try
                    {
                        value = indexer.GetValue(owner, new[] { arg });
                        return true;
                    }
                    catch (Exception)
                    {
                    }
                }
            }
            return false;
        }

        void Subscribe(object source, string name)
        {
            if (source is INotifyPropertyChanged notify)
            {
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (string.IsNullOrEmpty(e.PropertyName) || e.PropertyName == name || (name == "Item[]" && e.PropertyName.StartsWith("Item")))
                    {
                        Apply();
                    }
                };
                notify.PropertyChanged += handler;
                _subscriptions.Add((notify, handler));
            }
        }

        public override void Detach()
        {
            foreach (var (source, handler) in _subscriptions)
            {
                source.PropertyChanged -= handler;
            }
            _subscriptions.Clear();
        }

        public override void TargetChanged(object value)
        {
            if (Mode == BindingMode.TwoWay || Mode == BindingMode.OneWayToSource)
            {
                if (_leafOwner == null && ResolveSource(out var source))
                {
                    Walk(source, false, out _);
                }
                Push(value);
            }
        }

        void Push(object value)
        {
            var prop = _leafOwner?.GetType().GetProperty(_leafName, BindingFlags.Public | BindingFlags.Instance);
            if (prop == null || !prop.CanWrite)
            {
                return;
            }
            if (_binding.Converter != null)
            {
                value = _binding.Converter.ConvertBack(value, prop.PropertyType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            if (!TypeConversion.TryConvert(value, prop.PropertyType, out var converted))
            {
                return;
            }
            _pushing = true;
            try
            {
                prop.SetValue(_leafOwner, converted);
            }
            finally
            {
                _pushing = false;
            }
        }
    }

    internal sealed class MultiBindingExpression : BindingExpressionBase
    {
        readonly MultiBinding _binding;
        readonly List<BindingExpression> _children = new();
        readonly object[] _values;
        bool _applying;

        public MultiBindingExpression(MultiBinding binding, BindableObject target, BindableProperty property) : base(binding, target, property)
        {
            _binding = binding;
            _values = new object[binding.Bindings.Count];
            for (var i = 0; i < binding.Bindings.Count; i++)
            {
                var index = i;
                _children.Add(new BindingExpression((Binding)binding.Bindings[i], target, property, (ok, v) =>
                {
                    _values[index] = ok ? v : null;
                    if (!_applying)
                    {
                        Update();
                    }
                }));
            }
        }

        public override bool DependsOnTree => true;

        public override void Apply()
        {
            _applying = true;
            foreach (var child in _children)
            {
                child.Apply();
            }
            _applying = false;
            Update();
        }

        void Update()
        {
            object value;
            if (_binding.Converter != null)
            {
                value = _binding.Converter.Convert(_values, Property.ReturnType, _binding.ConverterParameter, CultureInfo.CurrentUICulture);
            }
            else if (_binding.StringFormat != null)
            {
                value = string.Format(CultureInfo.CurrentCulture, _binding.StringFormat, _values);
            }
            else
            {
                value = string.Join(" ", _values);
            }
            SetTarget(value);
        }

        public override void Detach()
        {
            foreach (var child in _children)
            {
                child.Detach();
            }
        }
    }
}
