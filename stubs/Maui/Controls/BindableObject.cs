// Stand-in for MAUI's BindableObject / BindableProperty (Microsoft.Maui.Controls): a property store with
// defaults, coercion, change callbacks, bindings and an inherited BindingContext; nothing is drawn.
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls
{
    public enum BindingMode
    {
        Default,
        TwoWay,
        OneWay,
        OneWayToSource,
        OneTime
    }

    public sealed class BindableProperty
    {
        public delegate void BindingPropertyChangedDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate void BindingPropertyChangingDelegate(BindableObject bindable, object oldValue, object newValue);
        public delegate bool ValidateValueDelegate(BindableObject bindable, object value);
        public delegate object CoerceValueDelegate(BindableObject bindable, object value);
        public delegate object CreateDefaultValueDelegate(BindableObject bindable);

        public string PropertyName { get; private init; }
        public Type ReturnType { get; private init; }
        public Type DeclaringType { get; private init; }
        public object DefaultValue { get; private init; }
        public BindingMode DefaultBindingMode { get; private init; }
        public bool IsReadOnly { get; private init; }
        internal ValidateValueDelegate ValidateValue { get; private init; }
        internal BindingPropertyChangedDelegate PropertyChanged { get; private init; }
        internal BindingPropertyChangingDelegate PropertyChanging { get; private init; }
        internal CoerceValueDelegate CoerceValue { get; private init; }
        internal CreateDefaultValueDelegate DefaultValueCreator { get; private init; }

        /// <summary>
        /// A null propertyName, returnType or declaringType is not rejected here, unlike MAUI,
        /// which throws ArgumentNullException from Create.
        /// </summary>
        public static BindableProperty Create(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return Make(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);
        }

        public static BindableProperty CreateAttached(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWay,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return Make(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, false);
        }

        public static BindablePropertyKey CreateReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWayToSource,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return new BindablePropertyKey(Make(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator, true));
        }

        public static BindablePropertyKey CreateAttachedReadOnly(string propertyName, Type returnType, Type declaringType, object defaultValue = null, BindingMode defaultBindingMode = BindingMode.OneWayToSource,
            ValidateValueDelegate validateValue = null, BindingPropertyChangedDelegate propertyChanged = null, BindingPropertyChangingDelegate propertyChanging = null,
            CoerceValueDelegate coerceValue = null, CreateDefaultValueDelegate defaultValueCreator = null)
        {
            return CreateReadOnly(propertyName, returnType, declaringType, defaultValue, defaultBindingMode, validateValue, propertyChanged, propertyChanging, coerceValue, defaultValueCreator);
        }

        static BindableProperty Make(string name, Type returnType, Type declaringType, object defaultValue, BindingMode mode, ValidateValueDelegate validate,
            BindingPropertyChangedDelegate changed, BindingPropertyChangingDelegate changing, CoerceValueDelegate coerce, CreateDefaultValueDelegate creator, bool readOnly)
        {
            if (defaultValue == null && returnType.IsValueType && Nullable.GetUnderlyingType(returnType) == null)
            {
                defaultValue = Activator.CreateInstance(returnType);
            }
            else if (defaultValue != null && TypeConversion.TryConvert(defaultValue, returnType, out var converted))
            {
                defaultValue = converted;
            }
            return new BindableProperty
            {
                PropertyName = name,
                ReturnType = returnType,
                DeclaringType = declaringType,
                DefaultValue = defaultValue,
                DefaultBindingMode = mode == BindingMode.Default ? BindingMode.OneWay : mode,
                ValidateValue = validate,
                PropertyChanged = changed,
                PropertyChanging = changing,
                CoerceValue = coerce,
                DefaultValueCreator = creator,
                IsReadOnly = readOnly
            };
        }

        public override string ToString() => $"{DeclaringType?.Name}.{PropertyName}";
    }

    public sealed class BindablePropertyKey
    {
        internal BindablePropertyKey(BindableProperty property)
        {
            BindableProperty = property;
        }

        public BindableProperty BindableProperty { get; }
    }

    public abstract class BindableObject : INotifyPropertyChanged
    {
        public static readonly BindableProperty BindingContextProperty = BindableProperty.Create(nameof(BindingContext), typeof(object), typeof(BindableObject));

        sealed class Slot
        {
            public object Value;
            public bool IsSet;
            public bool HasValue;
            public BindingExpressionBase Binding;
        }

        readonly Dictionary<BindableProperty, Slot> _slots = new();
        object _context;
        bool _contextSet;

        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;
        public event EventHandler BindingContextChanged;

        public object BindingContext
        {
            get => _context;
            set => SetValue(BindingContextProperty, value);
        }

        internal bool HasOwnBindingContext => _contextSet || HasBinding(BindingContextProperty);

        public object GetValue(BindableProperty property)
        {
            if (property == BindingContextProperty)
            {
                return _context;
            }
            if (_slots.TryGetValue(property, out var slot) && slot.HasValue)
            {
                return slot.Value;
            }
            if (property.DefaultValueCreator != null)
            {
                slot = GetSlot(property);
                slot.Value = property.DefaultValueCreator(this);
                slot.HasValue = true;
                return slot.Value;
            }
            return property.DefaultValue;
        }

        /// <summary>
        /// A null property, or a null key in the overload below, throws NullReferenceException here
        /// rather than MAUI's ArgumentNullException.
        /// </summary>
        public void SetValue(BindableProperty property, object value)
        {
            if (property.IsReadOnly)
            {
                throw new InvalidOperationException($"The BindableProperty \"{property.PropertyName}\" is readonly.");
            }
            SetValueCore(property, value, false);
        }

        public void SetValue(BindablePropertyKey propertyKey, object value) => SetValueCore(propertyKey.BindableProperty, value, false);

        public bool IsSet(BindableProperty property) => property == BindingContextProperty ? _contextSet : _slots.TryGetValue(property, out var s) && s.IsSet;

        /// <summary>
        /// This overload clears a read-only property without complaint. MAUI throws
        /// InvalidOperationException for a read-only property unless the BindablePropertyKey
        /// overload is used.
        /// </summary>
        public void ClearValue(BindableProperty property)
        {
            if (property == BindingContextProperty)
            {
                _contextSet = false;
                SetContext((this as Element)?.Parent?.BindingContext);
                return;
            }
            if (!_slots.TryGetValue(property, out var slot) || !slot.IsSet)
            {
                return;
            }
            var old = GetValue(property);
            slot.IsSet = false;
            slot.HasValue = false;
            var now = GetValue(property);
            if (!Equals(old, now))
            {
                Changed(property, old, now);
            }
        }

        public void ClearValue(BindablePropertyKey propertyKey) => ClearValue(propertyKey.BindableProperty);

        public void SetBinding(BindableProperty targetProperty, BindingBase binding)
        {
            RemoveBinding(targetProperty);
            // A null binding only removes the current one in this stub. MAUI's SetBinding throws
            // ArgumentNullException for a null binding.
            if (binding == null)
            {
                return;
            }
            var expression = binding.CreateExpression(this, targetProperty);
            GetSlot(targetProperty).Binding = expression;
            expression.Apply();
        }

        public void RemoveBinding(BindableProperty property)
        {
            if (_slots.TryGetValue(property, out var slot) && slot.Binding != null)
            {
                slot.Binding.Detach();
                slot.Binding = null;
            }
        }

        public BindingBase GetBinding(BindableProperty property) => _slots.TryGetValue(property, out var s) ? s.Binding?.Binding : null;

        internal bool HasBinding(BindableProperty property) => _slots.TryGetValue(property, out var s) && s.Binding != null;

        public static void SetInheritedBindingContext(BindableObject bindable, object value)
        {
            if (bindable._slots.TryGetValue(BindingContextProperty, out var slot) && slot.Binding != null)
            {
                slot.Binding.Apply();
                return;
            }
            if (!bindable._contextSet)
            {
                bindable.SetContext(value);
            }
        }

        internal void SetValueCore(BindableProperty property, object value, bool fromBinding)
        {
            if (property == BindingContextProperty)
            {
                if (!fromBinding)
                {
                    _contextSet = true;
                }
                SetContext(value);
                return;
            }
            if (value != null && !property.ReturnType.IsInstanceOfType(value))
            {
                // A value that cannot be converted throws ArgumentException in this stub. MAUI
                // instead logs a warning and leaves the property unchanged.
                if (!TypeConversion.TryConvert(value, property.ReturnType, out var converted))
                {
                    throw new ArgumentException($"Value of type {value.GetType().Name} cannot be assigned to {property}.");
                }
                value = converted;
            }
            else if (value == null && property.ReturnType.IsValueType && Nullable.GetUnderlyingType(property.ReturnType) == null)
            {
                value = Activator.CreateInstance(property.ReturnType);
            }
            if (property.ValidateValue != null && !property.ValidateValue(this, value))
            {
                throw new ArgumentException($"Value is an invalid value for {property}.");
            }
            if (property.CoerceValue != null)
            {
                value = property.CoerceValue(this, value);
            }
            var old = GetValue(property);
            var slot = GetSlot(property);
            slot.IsSet = true;
            if (Equals(old, value))
            {
                slot.Value = value;
                slot.HasValue = true;
                return;
            }
            property.PropertyChanging?.Invoke(this, old, value);
            OnPropertyChanging(property.PropertyName);
            slot.Value = value;
            slot.HasValue = true;
            if (!fromBinding)
            {
                slot.Binding?.TargetChanged(value);
            }
            Changed(property, old, value);
        }

        void Changed(BindableProperty property, object old, object value)
        {
            property.PropertyChanged?.Invoke(this, old, value);
            OnPropertyChanged(property.PropertyName);
        }

        Slot GetSlot(BindableProperty property)
        {
            if (!_slots.TryGetValue(property, out var slot))
            {
                _slots[property] = slot = new Slot();
            }
            return slot;
        }

        void SetContext(object value)
        {
            if (ReferenceEquals(_context, value))
            {
                return;
            }
            OnPropertyChanging(nameof(BindingContext));
            _context = value;
            ApplyBindings(false);
            OnBindingContextChanged();
            BindingContextChanged?.Invoke(this, EventArgs.Empty);
            OnPropertyChanged(nameof(BindingContext));
        }

        internal void ApplyBindings(bool relativeOnly)
        {
            foreach (var pair in _slots.ToList())
            {
                var expression = pair.Value.Binding;
                if (expression != null && pair.Key != BindingContextProperty && (!relativeOnly || expression.DependsOnTree))
                {
                    expression.Apply();
                }
            }
        }

        protected void ApplyBindings() => ApplyBindings(false);

        protected virtual void OnBindingContextChanged()
        {
        }

        protected virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected virtual void OnPropertyChanging([CallerMemberName] string propertyName = null)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
    }

    public static class BindableObjectExtensions
    {
        public static void SetBinding(this BindableObject self, BindableProperty targetProperty, string path, BindingMode mode = BindingMode.Default, IValueConverter converter = null, string stringFormat = null)
        {
            self.SetBinding(targetProperty, new Binding(path, mode, converter, stringFormat: stringFormat));
        }
    }
}

namespace Microsoft.Maui.Controls.Internals
{
    using System.Globalization;

    public static class TypeConversion
    {
        public static bool TryConvert(object value, Type type, out object result)
        {
            result = value;
            if (type == null || type == typeof(object) || (value != null && type.IsInstanceOfType(value)))
            {
                return true;
            }
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (value == null)
            {
                result = type.IsValueType && target == type ? Activator.CreateInstance(type) : null;
                return true;
            }
            try
            {
                if (target == typeof(string))
                {
                    result = value is IFormattable f ? f.ToString(null, CultureInfo.CurrentCulture) : value.ToString();
                    return true;
                }
                if (target.IsEnum)
                {
                    result = value is string s ? Enum.Parse(target, s.Replace('|', ','), true) : Enum.ToObject(target, value);
                    return true;
                }
                var op = target.GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static)
                    .Concat(value.GetType().GetMethods(System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Static))
                    .FirstOrDefault(m => m.Name == "op_Implicit" && m.ReturnType == target && m.GetParameters()[0].ParameterType.IsInstanceOfType(value));
                if (op != null)
                {
                    result = op.Invoke(null, new[] { value });
                    return true;
                }
                var converter = TypeDescriptor.GetConverter(target);
                if (converter.CanConvertFrom(value.GetType()))
                {
                    result = value is string text ? converter.ConvertFromInvariantString(text) : converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                    return true;
                }
                if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(target))
                {
                    result = Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                    return true;
                }
                var from = TypeDescriptor.GetConverter(value.GetType());
                if (from.CanConvertTo(target))
                {
                    result = from.ConvertTo(null, CultureInfo.InvariantCulture, value, target);
                    return true;
                }
            }
            catch (Exception)
            {
            }
            result = null;
            return false;
        }
    }
}
