// Stand-in for MAUI's element tree (Microsoft.Maui.Controls): Element with parent and logical children,
// resources, VisualElement / View, gestures, styles and data triggers (applied), visual states (kept, not drawn).
using System.Collections.ObjectModel;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls
{
    [AttributeUsage(AttributeTargets.Class, Inherited = true)]
    public sealed class ContentPropertyAttribute : Attribute
    {
        public ContentPropertyAttribute(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }

    public class ElementCollection<T> : Collection<T>
    {
        readonly Element _owner;

        public ElementCollection(Element owner)
        {
            _owner = owner;
        }

        public event EventHandler Changed;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            if (item is Element e)
            {
                _owner.AddLogicalChild(e);
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void RemoveItem(int index)
        {
            var item = this[index];
            base.RemoveItem(index);
            if (item is Element e)
            {
                _owner.RemoveLogicalChild(e);
            }
            Changed?.Invoke(this, EventArgs.Empty);
        }

        protected override void SetItem(int index, T item)
        {
            RemoveItem(index);
            InsertItem(index, item);
        }

        protected override void ClearItems()
        {
            while (Count > 0)
            {
                RemoveItem(Count - 1);
            }
        }
    }

    public class Element : BindableObject
    {
        public static readonly BindableProperty ClassIdProperty = BindableProperty.Create(nameof(ClassId), typeof(string), typeof(Element));
        public static readonly BindableProperty AutomationIdProperty = BindableProperty.Create(nameof(AutomationId), typeof(string), typeof(Element));

        readonly List<Element> _logicalChildren = new();
        Element _parent;
        IList<Effect> _effects;

        public string ClassId
        {
            get => (string)GetValue(ClassIdProperty);
            set => SetValue(ClassIdProperty, value);
        }

        public string AutomationId
        {
            get => (string)GetValue(AutomationIdProperty);
            set => SetValue(AutomationIdProperty, value);
        }

        public string StyleId { get; set; }

        public Element Parent
        {
            get => _parent;
            set
            {
                if (_parent == value)
                {
                    return;
                }
                _parent = value;
                OnParentSet();
            }
        }

        public IReadOnlyList<Element> LogicalChildren => _logicalChildren;

        public IList<Effect> Effects => _effects ??= new List<Effect>();

        internal virtual ResourceDictionary LocalResources => null;

        public void AddLogicalChild(Element element) => InsertLogicalChild(_logicalChildren.Count, element);

        public void InsertLogicalChild(int index, Element element)
        {
            if (element == null || _logicalChildren.Contains(element))
            {
                return;
            }
            _logicalChildren.Insert(Math.Min(index, _logicalChildren.Count), element);
            element.Parent = this;
        }

        public bool RemoveLogicalChild(Element element)
        {
            if (element == null || !_logicalChildren.Remove(element))
            {
                return false;
            }
            if (element.Parent == this)
            {
                element.Parent = null;
            }
            return true;
        }

        public static void SwapLogicalChild(BindableObject bindable, object oldValue, object newValue)
        {
            var owner = (Element)bindable;
            owner.RemoveLogicalChild(oldValue as Element);
            owner.AddLogicalChild(newValue as Element);
        }

        public object FindByName(string name)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                var found = NameScope.GetNameScope(e)?.FindByName(name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        public bool TryGetResource(string key, out object value)
        {
            for (var e = this; e != null; e = e.Parent)
            {
                if (e.LocalResources != null && e.LocalResources.TryGetValue(key, out value))
                {
                    return true;
                }
            }
            value = null;
            return Application.Current?.Resources.TryGetValue(key, out value) == true;
        }

        protected virtual void OnParentSet()
        {
            if (_parent != null)
            {
                SetInheritedBindingContext(this, _parent.BindingContext);
            }
            RefreshTreeBindings();
        }

        internal void RefreshTreeBindings()
        {
            ApplyBindings(true);
            foreach (var child in _logicalChildren.ToList())
            {
                child.RefreshTreeBindings();
            }
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();
            foreach (var child in _logicalChildren.ToList())
            {
                if (child.IsSet(BindingContextProperty))
                {
                    child.RefreshTreeBindings();
                }
                else
                {
                    SetInheritedBindingContext(child, BindingContext);
                }
            }
        }
    }

    public class FocusEventArgs : EventArgs
    {
        public FocusEventArgs(VisualElement visualElement, bool isFocused)
        {
            VisualElement = visualElement;
            IsFocused = isFocused;
        }

        public VisualElement VisualElement { get; }
        public bool IsFocused { get; }
    }

    public class VisualElement : Element, IView
    {
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(VisualElement), true);
        public static readonly BindableProperty OpacityProperty = BindableProperty.Create(nameof(Opacity), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty ScaleProperty = BindableProperty.Create(nameof(Scale), typeof(double), typeof(VisualElement), 1d);
        public static readonly BindableProperty WidthRequestProperty = BindableProperty.Create(nameof(WidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty HeightRequestProperty = BindableProperty.Create(nameof(HeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumWidthRequestProperty = BindableProperty.Create(nameof(MinimumWidthRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MinimumHeightRequestProperty = BindableProperty.Create(nameof(MinimumHeightRequest), typeof(double), typeof(VisualElement), -1d);
        public static readonly BindableProperty MaximumWidthRequestProperty = BindableProperty.Create(nameof(MaximumWidthRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
        public static readonly BindableProperty MaximumHeightRequestProperty = BindableProperty.Create(nameof(MaximumHeightRequest), typeof(double), typeof(VisualElement), double.PositiveInfinity);
        public static readonly BindableProperty BackgroundColorProperty = BindableProperty.Create(nameof(BackgroundColor), typeof(Color), typeof(VisualElement));
        /// <summary>
        /// This handler applies only the new style, and only to properties that are neither set nor
        /// bound, so values from the previous style stay in place. In MAUI, changing Style
        /// unapplies the previous style, and implicit styles found in resources are also applied,
        /// which this stub never does.
        /// </summary>
        public static readonly BindableProperty StyleProperty = BindableProperty.Create(nameof(Style), typeof(Style), typeof(VisualElement), propertyChanged: (b, o, n) => ((Style)n)?.ApplyTo(b));
        static readonly BindablePropertyKey IsFocusedPropertyKey = BindableProperty.CreateReadOnly(nameof(IsFocused), typeof(bool), typeof(VisualElement), false);
        public static readonly BindableProperty IsFocusedProperty = IsFocusedPropertyKey.BindableProperty;

        ResourceDictionary _resources;
        ElementCollection<TriggerBase> _triggers;
        INavigation _ownNavigation;

        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public double Opacity { get => (double)GetValue(OpacityProperty); set => SetValue(OpacityProperty, value); }
        public double Scale { get => (double)GetValue(ScaleProperty); set => SetValue(ScaleProperty, value); }
        public double WidthRequest { get => (double)GetValue(WidthRequestProperty); set => SetValue(WidthRequestProperty, value); }
        public double HeightRequest { get => (double)GetValue(HeightRequestProperty); set => SetValue(HeightRequestProperty, value); }
        public double MinimumWidthRequest { get => (double)GetValue(MinimumWidthRequestProperty); set => SetValue(MinimumWidthRequestProperty, value); }
        public double MinimumHeightRequest { get => (double)GetValue(MinimumHeightRequestProperty); set => SetValue(MinimumHeightRequestProperty, value); }
        public double MaximumWidthRequest { get => (double)GetValue(MaximumWidthRequestProperty); set => SetValue(MaximumWidthRequestProperty, value); }
        public double MaximumHeightRequest { get => (double)GetValue(MaximumHeightRequestProperty); set => SetValue(MaximumHeightRequestProperty, value); }
        public Color BackgroundColor { get => (Color)GetValue(BackgroundColorProperty); set => SetValue(BackgroundColorProperty, value); }
        public Style Style { get => (Style)GetValue(StyleProperty); set => SetValue(StyleProperty, value); }
        public bool IsFocused => (bool)GetValue(IsFocusedProperty);

        public ResourceDictionary Resources
        {
            get => _resources ??= new ResourceDictionary();
            set => _resources = value;
        }

        internal override ResourceDictionary LocalResources => _resources;

        public IList<TriggerBase> Triggers
        {
            get
            {
                if (_triggers == null)
                {
                    _triggers = new ElementCollection<TriggerBase>(this);
                    _triggers.Changed += (s, e) =>
                    {
                        foreach (var trigger in _triggers)
                        {
                            trigger.AttachTo(this);
                        }
                    };
                }
                return _triggers;
            }
        }

        public INavigation Navigation
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                {
                    if (e is ShellSection section)
                    {
                        return section.Nav;
                    }
                }
                return Shell.Current?.CurrentItem?.CurrentItem?.Nav ?? (_ownNavigation ??= new PageStack(this as Page));
            }
        }

        public event EventHandler<FocusEventArgs> Focused;
        public event EventHandler<FocusEventArgs> Unfocused;

        public bool Focus()
        {
            if (!IsFocused)
            {
                // Focus always returns true here, and it sets IsFocused with no platform view
                // involved. In MAUI, Focus asks the platform view for focus and can return false.
                SetValue(IsFocusedPropertyKey, true);
                Focused?.Invoke(this, new FocusEventArgs(this, true));
            }
            return true;
        }

        public void Unfocus()
        {
            if (IsFocused)
            {
                SetValue(IsFocusedPropertyKey, false);
                Unfocused?.Invoke(this, new FocusEventArgs(this, false));
            }
        }
    }

    public class View : VisualElement
    {
        public static readonly BindableProperty HorizontalOptionsProperty = BindableProperty.Create(nameof(HorizontalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty VerticalOptionsProperty = BindableProperty.Create(nameof(VerticalOptions), typeof(LayoutOptions), typeof(View), LayoutOptions.Fill);
        public static readonly BindableProperty MarginProperty = BindableProperty.Create(nameof(Margin), typeof(Thickness), typeof(View), default(Thickness));

        ElementCollection<IGestureRecognizer> _gestures;

        public LayoutOptions HorizontalOptions { get => (LayoutOptions)GetValue(HorizontalOptionsProperty); set => SetValue(HorizontalOptionsProperty, value); }
        public LayoutOptions VerticalOptions { get => (LayoutOptions)GetValue(VerticalOptionsProperty); set => SetValue(VerticalOptionsProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }
        public IList<IGestureRecognizer> GestureRecognizers => _gestures ??= new ElementCollection<IGestureRecognizer>(this);
    }

    public interface IGestureRecognizer
    {
    }

    public class GestureRecognizer : Element, IGestureRecognizer
    {
    }

    public class TappedEventArgs : EventArgs
    {
        public TappedEventArgs(object parameter)
        {
            Parameter = parameter;
        }

        public object Parameter { get; }
    }

    public sealed class TapGestureRecognizer : GestureRecognizer
    {
        public static readonly BindableProperty CommandProperty = BindableProperty.Create(nameof(Command), typeof(System.Windows.Input.ICommand), typeof(TapGestureRecognizer));
        public static readonly BindableProperty CommandParameterProperty = BindableProperty.Create(nameof(CommandParameter), typeof(object), typeof(TapGestureRecognizer));
        public static readonly BindableProperty NumberOfTapsRequiredProperty = BindableProperty.Create(nameof(NumberOfTapsRequired), typeof(int), typeof(TapGestureRecognizer), 1);

        public System.Windows.Input.ICommand Command { get => (System.Windows.Input.ICommand)GetValue(CommandProperty); set => SetValue(CommandProperty, value); }
        public object CommandParameter { get => GetValue(CommandParameterProperty); set => SetValue(CommandParameterProperty, value); }
        public int NumberOfTapsRequired { get => (int)GetValue(NumberOfTapsRequiredProperty); set => SetValue(NumberOfTapsRequiredProperty, value); }

        public event EventHandler<TappedEventArgs> Tapped;

        public void SendTapped(View sender)
        {
            Tapped?.Invoke(sender, new TappedEventArgs(CommandParameter));
            if (Command?.CanExecute(CommandParameter) == true)
            {
                Command.Execute(CommandParameter);
            }
        }
    }

    public sealed class ResourceDictionary : IDictionary<string, object>
    {
        readonly Dictionary<string, object> _items = new();
        public ICollection<ResourceDictionary> MergedDictionaries { get; } = new List<ResourceDictionary>();

        public Uri Source { get; set; }

        public object this[string key]
        {
            get => TryGetValue(key, out var value) ? value : throw new KeyNotFoundException($"The resource '{key}' is not present in the dictionary.");
            set => _items[key] = value;
        }

        public bool TryGetValue(string key, out object value)
        {
            if (_items.TryGetValue(key, out value))
            {
                return true;
            }
            foreach (var merged in MergedDictionaries.Reverse())
            {
                if (merged.TryGetValue(key, out value))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// This Add overwrites an existing key. MAUI's ResourceDictionary.Add throws an
        /// ArgumentException when the key is already present.
        /// </summary>
        public void Add(string key, object value) => _items[key] = value;
        public void Add(Style implicitStyle) => _items[implicitStyle.TargetType?.FullName ?? Guid.NewGuid().ToString()] = implicitStyle;
        public void Add(ResourceDictionary mergedResourceDictionary) => MergedDictionaries.Add(mergedResourceDictionary);
        public bool ContainsKey(string key) => TryGetValue(key, out _);
        public bool Remove(string key) => _items.Remove(key);
        public ICollection<string> Keys => _items.Keys;
        public ICollection<object> Values => _items.Values;
        public int Count => _items.Count;
        public bool IsReadOnly => false;
        public void Add(KeyValuePair<string, object> item) => _items[item.Key] = item.Value;
        public void Clear() => _items.Clear();
        public bool Contains(KeyValuePair<string, object> item) => _items.Contains(item);
        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex) => ((ICollection<KeyValuePair<string, object>>)_items).CopyTo(array, arrayIndex);
        public bool Remove(KeyValuePair<string, object> item) => _items.Remove(item.Key);
        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _items.GetEnumerator();
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() => GetEnumerator();
    }

    [ContentProperty(nameof(Value))]
    public sealed class Setter
    {
        public BindableProperty Property { get; set; }
        public object Value { get; set; }
        public string TargetName { get; set; }
    }

    [ContentProperty(nameof(Setters))]
    public sealed class Style
    {
        public Style()
        {
        }

        public Style(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; set; }
        public Style BasedOn { get; set; }
        public bool ApplyToDerivedTypes { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void ApplyTo(BindableObject target)
        {
            BasedOn?.ApplyTo(target);
            foreach (var setter in Setters.Where(s => s.Property != null && s.TargetName == null))
            {
                if (!target.IsSet(setter.Property) && !target.HasBinding(setter.Property))
                {
                    target.SetValue(setter.Property, setter.Value);
                }
            }
        }
    }

    [ContentProperty(nameof(Setters))]
    public abstract class TriggerBase : BindableObject
    {
        readonly HashSet<VisualElement> _attached = new();
        readonly Dictionary<VisualElement, List<(BindableProperty Property, object Value)>> _saved = new();

        protected TriggerBase(Type targetType)
        {
            TargetType = targetType;
        }

        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();

        internal void AttachTo(VisualElement owner)
        {
            if (_attached.Add(owner))
            {
                OnAttached(owner);
            }
        }

        internal abstract void OnAttached(VisualElement owner);

        internal void SetActive(VisualElement owner, bool active)
        {
            if (active && !_saved.ContainsKey(owner))
            {
                _saved[owner] = Setters.Where(s => s.Property != null).Select(s => (s.Property, owner.GetValue(s.Property))).ToList();
                foreach (var setter in Setters.Where(s => s.Property != null))
                {
                    owner.SetValue(setter.Property, setter.Value);
                }
            }
            else if (!active && _saved.Remove(owner, out var saved))
            {
                foreach (var (property, value) in saved)
                {
                    owner.SetValue(property, value);
                }
            }
        }

        internal static bool Matches(object value, object expected)
        {
            if (value == null || expected == null)
            {
                return value == null && expected == null;
            }
            return TypeConversion.TryConvert(expected, value.GetType(), out var converted) && Equals(converted, value);
        }
    }

    public sealed class DataTrigger : TriggerBase
    {
        public DataTrigger() : base(null)
        {
        }

        public DataTrigger(Type targetType) : base(targetType)
        {
        }

        public BindingBase Binding { get; set; }
        public object Value { get; set; }

        internal override void OnAttached(VisualElement owner)
        {
            var probe = BindableProperty.Create("DataTriggerValue", typeof(object), typeof(DataTrigger), propertyChanged: (b, o, n) => SetActive((VisualElement)b, Matches(n, Value)));
            owner.SetBinding(probe, Binding);
            SetActive(owner, Matches(owner.GetValue(probe), Value));
        }
    }

    public static class VisualStateManager
    {
        public static readonly BindableProperty VisualStateGroupsProperty = BindableProperty.CreateAttached("VisualStateGroups", typeof(VisualStateGroupList), typeof(VisualElement), null,
            defaultValueCreator: b => new VisualStateGroupList());

        public static IList<VisualStateGroup> GetVisualStateGroups(VisualElement visualElement) => (IList<VisualStateGroup>)visualElement.GetValue(VisualStateGroupsProperty);

        public static void SetVisualStateGroups(VisualElement visualElement, VisualStateGroupList value) => visualElement.SetValue(VisualStateGroupsProperty, value);
    }

    public sealed class VisualStateGroupList : List<VisualStateGroup>
    {
    }

    [ContentProperty(nameof(States))]
    public sealed class VisualStateGroup
    {
        public string Name { get; set; }
        public IList<VisualState> States { get; } = new List<VisualState>();
    }

    [ContentProperty(nameof(Setters))]
    public sealed class VisualState
    {
        public string Name { get; set; }
        public Type TargetType { get; set; }
        public IList<Setter> Setters { get; } = new List<Setter>();
    }

    public abstract class Effect
    {
        public string ResolveId { get; protected set; }
        public Element Element { get; internal set; }
    }

    public class RoutingEffect : Effect
    {
        protected RoutingEffect()
        {
        }

        protected RoutingEffect(string effectId)
        {
            ResolveId = effectId;
        }
    }

    public static class ViewExtensions
    {
        /// <summary>
        /// The scale is set at once and length and easing are ignored, so the task finishes already
        /// completed with true. In MAUI the change is animated over length milliseconds with the
        /// given easing, and the result is true only when the animation was cancelled.
        /// </summary>
        public static Task<bool> ScaleTo(this VisualElement view, double scale, uint length = 250, Easing easing = null)
        {
            view.Scale = scale;
            return Task.FromResult(true);
        }
    }
}

namespace Microsoft.Maui
{
    public interface IView
    {
    }

    public class Easing
    {
        public static readonly Easing Default = new(x => x);
        public static readonly Easing Linear = Default;

        readonly Func<double, double> _function;

        public Easing(Func<double, double> easingFunc)
        {
            _function = easingFunc;
        }

        public double Ease(double v) => _function(v);
    }
}
