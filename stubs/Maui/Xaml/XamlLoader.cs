// Stands in for the runtime XAML loader of .NET MAUI (uncompiled XAML): builds the element tree of an embedded .xaml onto its
// root object: elements, attributes, property elements, attached and content properties, markup extensions, names and events.
using System.Collections;
using System.Reflection;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Controls.Xaml.Internals;

namespace Microsoft.Maui.Controls.Xaml
{
    public static class Extensions
    {
        public static TXaml LoadFromXaml<TXaml>(this TXaml view, Type callingType)
        {
            XamlLoader.Load(view, callingType.Assembly, XamlLoader.FindPath(callingType), new List<object>());
            return view;
        }
    }

    internal sealed partial class XamlLoader
    {
        internal const string X = "http://schemas.microsoft.com/winfx/2009/xaml";
        private const BindingFlags Any = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;
        private static readonly string[] ContentFallbacks = { "Content", "Children", "Items", "Bindings", "Setters", "States" };
        private readonly object root;
        private readonly Assembly assembly;
        private readonly string path;

        private XamlLoader(object root, Assembly assembly, string path)
        {
            this.root = root;
            this.assembly = assembly;
            this.path = path;
        }

        internal static string FindPath(Type type) =>
            type.Assembly.GetCustomAttributes<XamlResourceIdAttribute>().FirstOrDefault(a => a.Type == type)?.Path
            ?? type.Assembly.GetManifestResourceNames().FirstOrDefault(n => n == type.Name + ".xaml" || n.EndsWith("/" + type.Name + ".xaml") || n.EndsWith("." + type.Name + ".xaml"))
            ?? throw new XamlParseException($"No embedded XAML found for {type.FullName}", null);

        internal static void Load(object root, Assembly assembly, string path, List<object> parents)
        {
            EnsureReferences(assembly);
            var id = assembly.GetCustomAttributes<XamlResourceIdAttribute>().FirstOrDefault(a => a.Path == path)?.ResourceId ?? path;
            string Norm(string n) => new string(n.Select(c => char.IsLetterOrDigit(c) ? c : '.').ToArray());
            id = assembly.GetManifestResourceNames().FirstOrDefault(n => n == id) ?? assembly.GetManifestResourceNames().FirstOrDefault(n => Norm(n).EndsWith("." + Norm(id))) ?? id;
            using var stream = assembly.GetManifestResourceStream(id) ?? throw new XamlParseException($"No embedded resource {id}", null);
            var doc = XDocument.Load(stream, LoadOptions.SetLineInfo);
            var scope = new NameScope();
            NameScope.SetNameScope(root, scope);
            new XamlLoader(root, assembly, path).Build(doc.Root, parents, scope, root);
        }

        private static string ResolveSource(Assembly assembly, string current, string source)
        {
            var parts = new List<string>();
            var rel = source.StartsWith('/') ? source : current.Substring(0, current.LastIndexOf('/') + 1) + source;
            foreach (var p in rel.Split('/', StringSplitOptions.RemoveEmptyEntries))
            {
                if (p == "..")
                {
                    parts.RemoveAt(parts.Count - 1);
                }
                else if (p != ".")
                {
                    parts.Add(p);
                }
            }
            var full = string.Join("/", parts);
            var known = assembly.GetCustomAttributes<XamlResourceIdAttribute>().Select(a => a.Path).Concat(assembly.GetManifestResourceNames()).ToList();
            return known.FirstOrDefault(k => k == full) ?? known.FirstOrDefault(k => k.EndsWith("/" + source.TrimStart('/')))
                ?? throw new XamlParseException($"ResourceDictionary Source {source} not found", null);
        }

        private Exception Fail(string message, IXmlLineInfo info, Exception inner = null) =>
            new XamlParseException($"{path}: {message}", info, inner);

        private object Build(XElement e, List<object> parents, NameScope scope, object instance = null)
        {
            if (e.Name.NamespaceName == X)
            {
                // Any element in the x namespace other than x:Null is parsed as the text of the
                // System type with the same local name, so x:Static written as an element throws
                // here, while MAUI supports it.
                return e.Name.LocalName == "Null" ? null : FromString(e.Value, Type.GetType("System." + e.Name.LocalName) ?? throw Fail($"Unknown x:{e.Name.LocalName}", e), null, e);
            }
            var type = instance?.GetType() ?? TypeOf(e.Name, e);
            var consumed = new HashSet<XName>();
            object obj = instance;
            if (obj == null && !e.HasElements && e.Value.Trim().Length > 0 && ContentProperty(type) == null && !IsCollection(type))
            {
                obj = FromString(e.Value, type, null, e);
                Register(e, obj, scope);
                return obj;
            }
            if (obj == null)
            {
                var content = e.Elements().FirstOrDefault(c => !c.Name.LocalName.Contains('.'));
                if (content != null && type.GetConstructor(new[] { typeof(Func<object>) }) is ConstructorInfo tc)
                {
                    var snapshot = parents.ToList();
                    obj = tc.Invoke(new object[] { (Func<object>)(() => LoadTemplate(content, snapshot, scope)) });
                    Register(e, obj, scope);
                    return obj;
                }
                obj = Create(type, e, parents, scope, consumed);
            }
            Register(e, obj, scope);
            parents.Add(obj);
            try
            {
                if (obj is ResourceDictionary rd && e.Attribute("Source") is XAttribute src)
                {
                    consumed.Add(src.Name);
                    Load(rd, assembly, ResolveSource(assembly, path, src.Value), parents.GetRange(0, parents.Count - 1));
                }
                foreach (var pe in e.Elements().Where(c => c.Name.LocalName.EndsWith(".Resources")))
                {
                    PropertyElement(obj, pe, parents, scope);
                }
                // Attributes in the x namespace, such as x:TypeArguments and x:FactoryMethod, are
                // skipped here, while MAUI honors them.
                foreach (var a in e.Attributes().Where(a => !a.IsNamespaceDeclaration && a.Name.NamespaceName != X && !consumed.Contains(a.Name)))
                {
                    Attribute(obj, a, parents, scope, e);
                }
                var children = new List<XElement>();
                foreach (var c in e.Elements().Where(c => !c.Name.LocalName.EndsWith(".Resources")))
                {
                    if (c.Name.LocalName.Contains('.'))
                    {
                        PropertyElement(obj, c, parents, scope);
                    }
                    else
                    {
                        children.Add(c);
                    }
                }
                var cp = ContentProperty(obj.GetType());
                if (children.Count > 0)
                {
                    Fill(obj, null, cp, children, parents, scope, e);
                }
                else if (!e.HasElements && e.Value.Trim().Length > 0 && cp != null)
                {
                    Find(obj, null, cp, e).Set(this, obj, e.Value.Trim(), e);
                }
                if (obj is Setter setter && setter.Value is string s && setter.Property != null)
                {
                    setter.Value = ConvertTo(s, setter.Property.ReturnType, null, e);
                }
            }
            finally
            {
                parents.RemoveAt(parents.Count - 1);
            }
            return obj;
        }

        private object LoadTemplate(XElement content, List<object> parents, NameScope outer)
        {
            var scope = new NameScope { Outer = outer };
            var obj = Value(content, parents.ToList(), scope, null, null);
            if (obj != null)
            {
                NameScope.SetNameScope(obj, scope);
            }
            return obj;
        }

        private void Register(XElement e, object obj, NameScope scope)
        {
            if ((string)e.Attribute(XName.Get("Name", X)) is not string name)
            {
                return;
            }
            scope.RegisterName(name, obj);
            var runtimeName = obj.GetType().GetCustomAttributes(true).FirstOrDefault(a => a.GetType().Name == "RuntimeNamePropertyAttribute");
            var prop = Prop(obj.GetType(), (string)runtimeName?.GetType().GetProperty("Name").GetValue(runtimeName) ?? (obj is Element ? "StyleId" : "Name"));
            if (prop?.SetMethod != null && prop.PropertyType == typeof(string) && prop.GetValue(obj) == null)
            {
                prop.SetValue(obj, name);
            }
        }

        private object Create(Type type, XElement e, List<object> parents, NameScope scope, HashSet<XName> consumed)
        {
            try
            {
                if (type.IsValueType || type.GetConstructor(Type.EmptyTypes) != null)
                {
                    return Activator.CreateInstance(type);
                }
                foreach (var ctor in type.GetConstructors().OrderBy(c => c.GetParameters().Length))
                {
                    var ps = ctor.GetParameters();
                    var attrs = ps.Select(p => e.Attributes().FirstOrDefault(a => a.Name.NamespaceName == "" && string.Equals(a.Name.LocalName, p.Name, StringComparison.OrdinalIgnoreCase))).ToArray();
                    if (ps.Length > 0 && attrs.All(a => a != null))
                    {
                        consumed.UnionWith(attrs.Select(a => a.Name));
                        return ctor.Invoke(ps.Select((p, i) => ConvertTo(Literal(attrs[i].Value, null, null, parents, scope, e), p.ParameterType, null, e)).ToArray());
                    }
                }
                return Activator.CreateInstance(type, true);
            }
            catch (Exception ex) when (ex is not XamlParseException)
            {
                throw Fail($"Cannot create {type}: {Inner(ex).Message}", e, Inner(ex));
            }
        }

        private static Exception Inner(Exception ex) => ex is TargetInvocationException t && t.InnerException != null ? Inner(t.InnerException) : ex;

        private void Attribute(object obj, XAttribute a, List<object> parents, NameScope scope, XElement e)
        {
            var local = a.Name.LocalName;
            int dot = local.LastIndexOf('.');
            if (dot < 0 && a.Name.NamespaceName != "")
            {
                return;
            }
            var owner = dot < 0 ? null : TypeOf(XName.Get(local.Substring(0, dot), a.Name.NamespaceName == "" ? e.GetDefaultNamespace().NamespaceName : a.Name.NamespaceName), e);
            var m = Find(obj, owner, local.Substring(dot + 1), e);
            m.Set(this, obj, Literal(a.Value, obj, m, parents, scope, e), a);
        }

        private object Literal(string text, object target, Member m, List<object> parents, NameScope scope, XElement e) =>
            text.StartsWith("{}") ? text.Substring(2) : text.StartsWith('{') ? Markup(text, target, m, parents, scope, e) : text;

        private void PropertyElement(object obj, XElement pe, List<object> parents, NameScope scope)
        {
            var local = pe.Name.LocalName;
            int dot = local.LastIndexOf('.');
            var owner = FindType(pe.Name.NamespaceName, local.Substring(0, dot));
            if (owner != null && owner.IsInstanceOfType(obj))
            {
                owner = null;
            }
            var children = pe.Elements().ToList();
            if (children.Count == 0)
            {
                Find(obj, owner, local.Substring(dot + 1), pe).Set(this, obj, pe.Value.Trim(), pe);
                return;
            }
            Fill(obj, owner, local.Substring(dot + 1), children, parents, scope, pe);
        }

        private void Fill(object obj, Type owner, string prop, List<XElement> children, List<object> parents, NameScope scope, XElement ctx)
        {
            var m = prop == null ? null : Find(obj, owner, prop, ctx);
            foreach (var c in children)
            {
                var v = Value(c, parents, scope, obj, m);
                var item = m == null ? null : ItemType(m.Type);
                if (m == null)
                {
                    AddTo(obj, v, c);
                }
                else if (v == null || item == null || (!item.IsInstanceOfType(v) && (v is BindingBase || m.Type.IsInstanceOfType(v))))
                {
                    m.Set(this, obj, v, c);
                }
                else
                {
                    var coll = m.Get(obj);
                    if (coll == null)
                    {
                        m.Set(this, obj, coll = Activator.CreateInstance(m.Type), c);
                    }
                    AddTo(coll, v, c);
                }
            }
        }

        private object Value(XElement c, List<object> parents, NameScope scope, object target, Member m)
        {
            var v = Build(c, parents, scope);
            return v is IMarkupExtension me ? me.ProvideValue(Services(target, m, parents, scope)) : v;
        }

        private static bool IsCollection(Type t) => ItemType(t) != null;

        private static Type ItemType(Type t) =>
            t.GetInterfaces().Append(t).FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>))?.GetGenericArguments()[0]
            ?? (typeof(IList).IsAssignableFrom(t) ? typeof(object) : null);

        private void AddTo(object coll, object item, XElement c)
        {
            try
            {
                if (coll is ResourceDictionary rd)
                {
                    if ((string)c.Attribute(XName.Get("Key", X)) is string key)
                    {
                        rd.Add(key, item);
                    }
                    else if (item is Style style)
                    {
                        rd.Add(style);
                    }
                    else if (item is ResourceDictionary merged)
                    {
                        rd.MergedDictionaries.Add(merged);
                    }
                    else
                    {
                        throw Fail("Resources need an x:Key", c);
                    }
                    return;
                }
                var itfs = coll.GetType().GetInterfaces().Where(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(ICollection<>)).ToList();
                var itf = itfs.FirstOrDefault(i => i.GetGenericArguments()[0].IsInstanceOfType(item)) ?? itfs.FirstOrDefault();
                if (itf != null)
                {
                    itf.GetMethod("Add").Invoke(coll, new[] { ConvertTo(item, itf.GetGenericArguments()[0], null, c) });
                }
                else if (coll is IList list)
                {
                    list.Add(item);
                }
                else
                {
                    throw Fail($"{coll.GetType()} is no collection", c);
                }
            }
            catch (Exception ex) when (ex is not XamlParseException)
            {
                throw Fail($"Cannot add {item?.GetType().Name} to {coll.GetType().Name}: {Inner(ex).Message}", c, Inner(ex));
            }
        }

        private static string ContentProperty(Type type)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var a = t.GetCustomAttributes(false).FirstOrDefault(x => x.GetType().Name == "ContentPropertyAttribute");
                if (a != null)
                {
                    return (string)a.GetType().GetProperty("Name").GetValue(a);
                }
            }
            // Without a ContentPropertyAttribute the first of ContentFallbacks that exists as a
            // property is used, for example Children on a type that only has that one; MAUI relies
            // on the attribute alone and does not guess by name.
            return IsCollection(type) ? null : ContentFallbacks.FirstOrDefault(n => Prop(type, n) != null);
        }

        internal static PropertyInfo Prop(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.GetProperty(name, Any) is PropertyInfo p)
                {
                    return p;
                }
            }
            return null;
        }

        private static BindableProperty BindableField(Type t, string name)
        {
            for (; t != null; t = t.BaseType)
            {
                if (t.GetField(name + "Property", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly)?.GetValue(null) is BindableProperty bp)
                {
                    return bp;
                }
            }
            return null;
        }

        private Member Find(object obj, Type owner, string name, XElement ctx)
        {
            var t = obj.GetType();
            var m = new Member { Name = name, Bp = BindableField(owner ?? t, name) };
            if (owner == null)
            {
                m.Pi = Prop(t, name);
                m.Event = t.GetEvent(name, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance);
            }
            else
            {
                m.Setter = owner.GetMethod("Set" + name, BindingFlags.Public | BindingFlags.Static);
                m.Getter = owner.GetMethod("Get" + name, BindingFlags.Public | BindingFlags.Static);
            }
            m.Type = m.Bp != null && (m.Bp.ReturnType != typeof(object) || m.Pi == null) ? m.Bp.ReturnType
                : m.Pi?.PropertyType ?? m.Setter?.GetParameters().LastOrDefault()?.ParameterType ?? m.Event?.EventHandlerType;
            return m.Type != null ? m : throw Fail($"No property, bindable property or event named {name} on {owner ?? t}", ctx);
        }

        private IServiceProvider Services(object target, Member m, List<object> parents, NameScope scope)
        {
            var chain = Enumerable.Reverse(parents).ToList();
            if (target != null && (chain.Count == 0 || !ReferenceEquals(chain[0], target)))
            {
                chain.Insert(0, target);
            }
            var sp = new XamlServiceProvider();
            sp.Add(typeof(IProvideValueTarget), new SimpleValueTargetProvider(chain.ToArray(), (object)m?.Bp ?? m?.Pi, new INameScope[] { scope }, false));
            return sp;
        }

        private sealed class Member
        {
            public string Name;
            public BindableProperty Bp;
            public PropertyInfo Pi;
            public MethodInfo Setter, Getter;
            public EventInfo Event;
            public Type Type;

            public object Get(object obj) =>
                Bp != null && obj is BindableObject bo ? bo.GetValue(Bp) : Pi != null ? Pi.GetValue(obj) : Getter?.Invoke(null, new[] { obj });

            public void Set(XamlLoader l, object obj, object value, IXmlLineInfo info)
            {
                try
                {
                    if (Event != null && value is string handler)
                    {
                        var method = Methods(l.root.GetType()).FirstOrDefault(x => x.Name == handler) ?? throw l.Fail($"No method {handler} on {l.root.GetType()}", info);
                        Event.GetAddMethod(true).Invoke(obj, new object[] { Delegate.CreateDelegate(Event.EventHandlerType, l.root, method) });
                    }
                    else if (value is BindingBase binding && Bp != null && obj is BindableObject target)
                    {
                        target.SetBinding(Bp, binding);
                    }
                    else
                    {
                        value = l.ConvertTo(value, Type, Pi, info);
                        if (Bp != null && obj is BindableObject bo)
                        {
                            bo.SetValue(Bp, value);
                        }
                        else if (Pi?.SetMethod != null)
                        {
                            Pi.SetValue(obj, value);
                        }
                        else if (Setter != null)
                        {
                            Setter.Invoke(null, new[] { obj, value });
                        }
                        else
                        {
                            throw l.Fail($"{Name} on {obj.GetType()} is read-only", info);
                        }
                    }
                }
                catch (Exception ex) when (ex is not XamlParseException)
                {
                    throw l.Fail($"Cannot set {Name} on {obj.GetType().Name}: {Inner(ex).Message}", info, Inner(ex));
                }
            }

            private static IEnumerable<MethodInfo> Methods(Type t)
            {
                for (; t != null; t = t.BaseType)
                {
                    foreach (var mi in t.GetMethods(Any))
                    {
                        yield return mi;
                    }
                }
            }
        }
    }
}
