// Stands in for .NET MAUI's XAML markup extensions ({Binding}, {StaticResource}, x:Static, x:Reference, x:Type, OnPlatform/OnIdiom, ...),
// its string-to-value type conversion and its xmlns-to-type resolution, as the runtime XAML loader applies them.
using System.Collections.Concurrent;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Graphics;

namespace Microsoft.Maui.Controls.Xaml
{
    internal sealed partial class XamlLoader
    {
        private const string MauiUri = "http://schemas.microsoft.com/dotnet/2021/maui";
        private static readonly ConcurrentDictionary<(string, string), Type> Types = new ConcurrentDictionary<(string, string), Type>();
        private static readonly HashSet<Assembly> Indexed = new HashSet<Assembly>();
        private static readonly Dictionary<string, List<Type>> ByName = new Dictionary<string, List<Type>>();
        private static readonly HashSet<string> Probed = new HashSet<string>();
        /// <summary>
        /// Named font sizes map to fixed numbers in this stub, while MAUI asks the running platform
        /// for them, so the real sizes differ by platform and device.
        /// </summary>
        private static readonly Dictionary<string, double> FontSizes = new Dictionary<string, double>(StringComparer.OrdinalIgnoreCase)
        {
            ["Default"] = 14, ["Micro"] = 10, ["Small"] = 12, ["Medium"] = 16, ["Large"] = 20,
            ["Body"] = 14, ["Header"] = 14, ["Title"] = 24, ["Subtitle"] = 16, ["Caption"] = 12
        };

        private sealed record Arg(string Key, string Text, bool IsMarkup);

        private object Markup(string text, object target, Member m, List<object> parents, NameScope scope, XElement e)
        {
            var (name, args) = ParseMarkup(text, e);
            string Get(string key, bool positional = true) => (args.FirstOrDefault(a => a.Key == key) ?? (positional ? args.FirstOrDefault(a => a.Key == null) : null))?.Text;
            object Eval(Arg a, object on, Member am) => a == null ? null : a.IsMarkup ? Markup(a.Text, on, am, parents, scope, e) : a.Text;
            object Pick(params string[] keys) => Eval(keys.Select(k => args.FirstOrDefault(a => a.Key == k)).FirstOrDefault(a => a != null) ?? args.FirstOrDefault(a => a.Key == null), target, m);
            int colon = name.IndexOf(':');
            var uri = colon < 0 ? e.GetDefaultNamespace().NamespaceName : e.GetNamespaceOfPrefix(name.Substring(0, colon))?.NamespaceName ?? throw Fail($"Unknown prefix in {name}", e);
            var local = name.Substring(colon + 1);
            if (uri == X)
            {
                switch (local)
                {
                    case "Null":
                        return null;
                    case "Type":
                        return TypeName(Get("TypeName"), e);
                    case "Reference":
                        return scope.FindByName(Get("Name")) ?? throw Fail($"x:Reference {Get("Name")} not found", e);
                    case "Static":
                        var member = Get("Member");
                        int dot = member.LastIndexOf('.');
                        var st = TypeName(member.Substring(0, dot), e);
                        var sm = member.Substring(dot + 1);
                        const BindingFlags Statics = BindingFlags.Public | BindingFlags.Static | BindingFlags.FlattenHierarchy;
                        var sf = (MemberInfo)st.GetField(sm, Statics) ?? st.GetProperty(sm, Statics) ?? throw Fail($"x:Static {member} not found", e);
                        return sf is FieldInfo fi ? fi.GetValue(null) : ((PropertyInfo)sf).GetValue(null);
                    default:
                        return FromString(Get(null), Type.GetType("System." + local) ?? throw Fail($"Unknown x:{local}", e), null, e);
                }
            }
            if (uri == MauiUri)
            {
                switch (local)
                {
                    case "StaticResource":
                        return Resource(Get("Key"), parents, e, true);
                    case "DynamicResource":
                        // The value is read once here and a missing key gives null, unlike MAUI,
                        // where a DynamicResource stays linked to its key and updates the property
                        // whenever the resource changes.
                        return Resource(Get("Key"), parents, e, false);
                    case "OnPlatform":
                        // Always takes the Android value, falling back to Default and then to a
                        // positional argument, whereas MAUI chooses by the platform the app is
                        // actually running on.
                        return Pick("Android", "Default");
                    case "OnIdiom":
                        // Always takes the Phone value, whereas MAUI follows the idiom of the
                        // running device.
                        return Pick("Phone", "Default");
                    case "AppThemeBinding":
                        // Always takes the Light value, and only once, whereas MAUI follows the
                        // current app theme and updates the property when the theme changes.
                        return Pick("Light", "Default");
                    case "DataTemplate":
                        return new DataTemplate(TypeName(Get(null), e));
                    case "RelativeSource":
                        var at = args.FirstOrDefault(a => a.Key == "AncestorType") is Arg ta ? ta.IsMarkup ? (Type)Eval(ta, null, null) : TypeName(ta.Text, e) : null;
                        var mode = Get("Mode") is string ms ? Enum.Parse<RelativeBindingSourceMode>(ms, true)
                            : typeof(Element).IsAssignableFrom(at) ? RelativeBindingSourceMode.FindAncestor : RelativeBindingSourceMode.FindAncestorBindingContext;
                        return new RelativeBindingSource(mode, at, Get("AncestorLevel", false) is string lv ? int.Parse(lv, CultureInfo.InvariantCulture) : 1);
                }
            }
            var type = (local == "Binding" && uri == MauiUri ? typeof(Binding) : null) ?? FindType(uri, local + "Extension") ?? FindType(uri, local) ?? throw Fail($"Unknown markup extension {name}", e);
            var ext = Activator.CreateInstance(type);
            foreach (var a in args)
            {
                var am = Find(ext, null, a.Key ?? (ext is Binding ? "Path" : ContentProperty(type)) ?? throw Fail($"{type.Name} takes no positional value", e), e);
                am.Set(this, ext, Eval(a, ext, am), e);
            }
            return ext is IMarkupExtension me ? me.ProvideValue(Services(target, m, parents, scope)) : ext;
        }

        private (string, List<Arg>) ParseMarkup(string s, XElement e)
        {
            int i = 1;
            var args = new List<Arg>();
            string Piece(out bool markup)
            {
                markup = false;
                int start = i;
                if (s[i] == '{')
                {
                    markup = true;
                    char quote = '\0';
                    for (int depth = 0; i < s.Length; i++)
                    {
                        char c = s[i];
                        if (quote != '\0')
                        {
                            quote = c == quote ? '\0' : quote;
                        }
                        else if (c == '\'' || c == '"')
                        {
                            quote = c;
                        }
                        else if (c == '{')
                        {
                            depth++;
                        }
                        else if (c == '}' && --depth == 0)
                        {
                            return s.Substring(start, ++i - start);
                        }
                    }
                    throw Fail($"Unclosed markup extension in {s}", e);
                }
                if (s[i] == '\'' || s[i] == '"')
                {
                    char q = s[i++];
                    var sb = new StringBuilder();
                    for (; i < s.Length && s[i] != q; i++)
                    {
                        sb.Append(s[i] == '\\' && i + 1 < s.Length ? s[++i] : s[i]);
                    }
                    i++;
                    return sb.ToString();
                }
                while (i < s.Length && s[i] != ',' && s[i] != '}' && s[i] != '=')
                {
                    i++;
                }
                return s.Substring(start, i - start).Trim();
            }
            void Skip(bool commas)
            {
                while (i < s.Length && (char.IsWhiteSpace(s[i]) || (commas && s[i] == ',')))
                {
                    i++;
                }
            }
            Skip(false);
            int nameStart = i;
            while (i < s.Length && !char.IsWhiteSpace(s[i]) && s[i] != '}' && s[i] != ',')
            {
                i++;
            }
            var name = s.Substring(nameStart, i - nameStart);
            while (true)
            {
                Skip(true);
                if (i >= s.Length || s[i] == '}')
                {
                    break;
                }
                var text = Piece(out bool markup);
                Skip(false);
                if (i < s.Length && s[i] == '=')
                {
                    i++;
                    Skip(false);
                    var value = Piece(out bool vm);
                    args.Add(new Arg(text, !vm && value.StartsWith("{}") ? value.Substring(2) : value, vm));
                }
                else
                {
                    args.Add(new Arg(null, text, markup));
                }
            }
            return (name, args);
        }

        private object Resource(string key, List<object> parents, XElement e, bool required)
        {
            for (int i = parents.Count - 1; i >= 0; i--)
            {
                var rd = parents[i] as ResourceDictionary ?? (Prop(parents[i].GetType(), "Resources")?.GetValue(parents[i]) as ResourceDictionary);
                if (rd != null && TryResource(rd, key, out var v))
                {
                    return v;
                }
            }
            if (Application.Current?.Resources is ResourceDictionary app && TryResource(app, key, out var av))
            {
                return av;
            }
            return required ? throw Fail($"StaticResource not found for key {key}", e) : null;
        }

        private static bool TryResource(ResourceDictionary rd, string key, out object value)
        {
            if (rd.TryGetValue(key, out value))
            {
                return true;
            }
            foreach (var merged in rd.MergedDictionaries.Reverse())
            {
                if (TryResource(merged, key, out value))
                {
                    return true;
                }
            }
            return false;
        }

        private object ConvertTo(object value, Type t, MemberInfo mi, IXmlLineInfo info)
        {
            if (value == null || t == null)
            {
                return value;
            }
            t = Nullable.GetUnderlyingType(t) ?? t;
            if (t.IsInstanceOfType(value))
            {
                return value;
            }
            if (value is string s)
            {
                return FromString(s, t, mi, info);
            }
            if (Implicit(value.GetType(), t) is MethodInfo op)
            {
                return op.Invoke(null, new[] { value });
            }
            return value is IConvertible && typeof(IConvertible).IsAssignableFrom(t) ? Convert.ChangeType(value, t, CultureInfo.InvariantCulture) : value;
        }

        private static MethodInfo Implicit(Type from, Type to) =>
            new[] { to, from }.SelectMany(x => x.GetMethods(BindingFlags.Public | BindingFlags.Static))
                .FirstOrDefault(m => m.Name == "op_Implicit" && to.IsAssignableFrom(m.ReturnType) && m.GetParameters()[0].ParameterType.IsAssignableFrom(from));

        private object FromString(string s, Type t, MemberInfo mi, IXmlLineInfo info)
        {
            try
            {
                return Parse(s, t, mi, info as XElement ?? (info as XAttribute)?.Parent);
            }
            catch (Exception ex) when (ex is not XamlParseException)
            {
                throw Fail($"Cannot convert \"{s}\" to {t.Name}: {Inner(ex).Message}", info, Inner(ex));
            }
        }

        private object Parse(string s, Type t, MemberInfo mi, XElement e)
        {
            const BindingFlags PublicStatic = BindingFlags.Public | BindingFlags.Static;
            var inv = CultureInfo.InvariantCulture;
            if (t == typeof(string) || t == typeof(object))
            {
                return s;
            }
            var tca = mi?.GetCustomAttribute<TypeConverterAttribute>() ?? t.GetCustomAttribute<TypeConverterAttribute>();
            if (tca != null && Type.GetType(tca.ConverterTypeName) is Type ct)
            {
                return ((TypeConverter)Activator.CreateInstance(ct)).ConvertFromInvariantString(s);
            }
            s = s.Trim();
            if (t.IsEnum)
            {
                return Enum.Parse(t, s, true);
            }
            if (t == typeof(Type))
            {
                return TypeName(s, e);
            }
            if (t == typeof(BindableProperty))
            {
                return SetterProperty(s, e);
            }
            if (t == typeof(double) && FontSizes.TryGetValue(s, out var size))
            {
                return size;
            }
            if (t == typeof(TimeSpan))
            {
                return TimeSpan.Parse(s, inv);
            }
            if (t == typeof(Uri))
            {
                return new Uri(s, UriKind.RelativeOrAbsolute);
            }
            if (t.IsPrimitive || t == typeof(decimal) || t == typeof(DateTime))
            {
                return Convert.ChangeType(s, t, inv);
            }
            if (t == typeof(Color))
            {
                return typeof(Colors).GetField(s, PublicStatic | BindingFlags.IgnoreCase)?.GetValue(null) ?? Color.Parse(s);
            }
            var named = t.GetField(s, PublicStatic | BindingFlags.IgnoreCase)?.GetValue(null) ?? t.GetProperty(s, PublicStatic | BindingFlags.IgnoreCase)?.GetValue(null);
            if (named != null && t.IsInstanceOfType(named))
            {
                return named;
            }
            if (t.Name == "GridLength" && s.EndsWith('*'))
            {
                var gl = t.GetConstructors().First(c => c.GetParameters().Length == 2);
                var star = s.Length == 1 ? 1.0 : double.Parse(s.TrimEnd('*'), inv);
                return gl.Invoke(new[] { star, Enum.Parse(gl.GetParameters()[1].ParameterType, "Star") });
            }
            var factory = Implicit(typeof(string), t) ?? t.GetMethod("FromFile", PublicStatic, new[] { typeof(string) }) ?? t.GetMethod("Parse", PublicStatic, new[] { typeof(string) });
            if (factory != null)
            {
                return factory.Invoke(null, new object[] { s });
            }
            var parts = s.Split(',').Select(p => p.Trim()).ToArray();
            var add = t.GetMethods().FirstOrDefault(m => m.Name == "Add" && m.GetParameters().Length == 1);
            var itemCtor = add?.GetParameters()[0].ParameterType.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == 1);
            if (itemCtor != null)
            {
                var coll = Activator.CreateInstance(t);
                foreach (var p in parts)
                {
                    add.Invoke(coll, new[] { itemCtor.Invoke(new[] { Parse(p, itemCtor.GetParameters()[0].ParameterType, null, e) }) });
                }
                return coll;
            }
            var ctor = t.GetConstructors().FirstOrDefault(c => c.GetParameters().Length == parts.Length && c.GetParameters().All(p => p.ParameterType == typeof(double)));
            if (ctor != null)
            {
                return ctor.Invoke(parts.Select(p => (object)double.Parse(p, inv)).ToArray());
            }
            throw Fail($"Cannot convert \"{s}\" to {t}", e);
        }

        private BindableProperty SetterProperty(string s, XElement e)
        {
            int dot = s.LastIndexOf('.');
            var target = dot > 0 ? TypeName(s.Substring(0, dot), e) : null;
            for (var a = e; target == null && a != null; a = a.Parent)
            {
                if (a.Attribute("TargetType") is XAttribute tt)
                {
                    target = TypeName(tt.Value.StartsWith('{') ? ParseMarkup(tt.Value, a).Item2[0].Text : tt.Value, a);
                }
                else if (a.Name.LocalName.EndsWith(".VisualStateGroups") && a.Parent != null)
                {
                    target = TypeOf(a.Parent.Name, a.Parent);
                }
            }
            return (target == null ? null : BindableField(target, s.Substring(dot + 1))) ?? throw Fail($"No bindable property {s} on {target}", e);
        }

        private Type TypeName(string qualified, XElement e)
        {
            int colon = qualified.IndexOf(':');
            var ns = colon < 0 ? e.GetDefaultNamespace() : e.GetNamespaceOfPrefix(qualified.Substring(0, colon));
            return TypeOf(XName.Get(qualified.Substring(colon + 1), ns?.NamespaceName ?? ""), e);
        }

        private Type TypeOf(XName name, IXmlLineInfo info) =>
            FindType(name.NamespaceName, name.LocalName) ?? throw Fail($"Type {name.LocalName} not found in xmlns {name.NamespaceName}", info);

        internal static Type FindType(string uri, string name)
        {
            if (Types.TryGetValue((uri, name), out var hit))
            {
                return hit;
            }
            var found = Search(uri, name);
            if (found == null && ProbeAssemblies(uri))
            {
                found = Search(uri, name);
            }
            return found == null ? null : Types[(uri, name)] = found;
        }

        private static Type Search(string uri, string name)
        {
            List<Type> candidates;
            lock (ByName)
            {
                foreach (var asm in AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !Indexed.Contains(a)))
                {
                    Indexed.Add(asm);
                    // Only assemblies whose name starts with Microsoft.Maui or that reference
                    // Microsoft.Maui.Controls are indexed, so types in any other assembly are
                    // never found.
                    if (!asm.GetName().Name.StartsWith("Microsoft.Maui") && !asm.GetReferencedAssemblies().Any(r => r.Name == "Microsoft.Maui.Controls"))
                    {
                        continue;
                    }
                    Type[] types;
                    try
                    {
                        types = asm.GetTypes();
                    }
                    catch (ReflectionTypeLoadException ex)
                    {
                        types = ex.Types.Where(t => t != null).ToArray();
                    }
                    foreach (var t in types.Where(t => !t.IsNested && !t.Name.StartsWith('<')))
                    {
                        (ByName.TryGetValue(t.Name, out var list) ? list : ByName[t.Name] = new List<Type>()).Add(t);
                    }
                }
                candidates = ByName.TryGetValue(name, out var l) ? l.ToList() : new List<Type>();
            }
            if (uri.StartsWith("clr-namespace:"))
            {
                // Only the namespace part of a clr-namespace is used and any assembly= part is
                // ignored, so a name found in several indexed assemblies resolves to the first one
                // indexed, while MAUI looks in the named assembly.
                var ns = uri.Substring(14).Split(';')[0].Trim();
                return candidates.FirstOrDefault(t => t.Namespace == ns);
            }
            // Xmlns URIs map to a fixed list of CLR namespaces here, while MAUI reads the
            // XmlnsDefinition attributes of assemblies, so any other URI finds no type in this
            // stub.
            var prefixes = uri switch
            {
                MauiUri => new[] { "Microsoft.Maui.Controls", "Microsoft.Maui.Controls.Shapes", "Microsoft.Maui", "Microsoft.Maui.Graphics" },
                "http://schemas.devexpress.com/maui" => new[] { "DevExpress.Maui" },
                "http://schemas.microsoft.com/dotnet/2022/maui/toolkit" => new[] { "CommunityToolkit.Maui" },
                _ => Array.Empty<string>()
            };
            bool deep = uri != MauiUri;
            return prefixes.Select(p => candidates.Where(t => t.Namespace == p || (deep && t.Namespace?.StartsWith(p + ".") == true))
                .OrderBy(t => t.Namespace.Length).FirstOrDefault()).FirstOrDefault(t => t != null);
        }

        private static void EnsureReferences(Assembly assembly)
        {
            lock (Probed)
            {
                if (!Probed.Add(assembly.FullName))
                {
                    return;
                }
            }
            foreach (var r in assembly.GetReferencedAssemblies())
            {
                try
                {
                    Assembly.Load(r);
                }
                catch (Exception)
                {
                }
            }
        }

        private static bool ProbeAssemblies(string uri)
        {
            var first = uri.StartsWith("clr-namespace:") ? uri.Substring(14).Split('.', ';')[0] : uri.Contains("devexpress") ? "DevExpress" : uri.Contains("toolkit") ? "CommunityToolkit" : "Microsoft.Maui";
            lock (Probed)
            {
                if (!Probed.Add("probe:" + first))
                {
                    return false;
                }
            }
            bool any = false;
            foreach (var file in Directory.GetFiles(AppContext.BaseDirectory, first + "*.dll"))
            {
                try
                {
                    var name = AssemblyName.GetAssemblyName(file);
                    if (!AppDomain.CurrentDomain.GetAssemblies().Any(a => a.GetName().Name == name.Name))
                    {
                        Assembly.Load(name);
                        any = true;
                    }
                }
                catch (Exception)
                {
                }
            }
            return any;
        }
    }
}
