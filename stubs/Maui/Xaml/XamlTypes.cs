// Stands in for the public XAML plumbing of .NET MAUI (Microsoft.Maui.Controls.Xaml / .Internals): markup extension interfaces,
// service providers, name scopes and the attributes that XAML pages and the XAML build step use.
using System.Runtime.CompilerServices;
using System.Xml;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Controls.Xaml
{
    public interface IMarkupExtension
    {
        object ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IMarkupExtension<out T> : IMarkupExtension
    {
        new T ProvideValue(IServiceProvider serviceProvider);
    }

    public interface IProvideValueTarget
    {
        object TargetObject { get; }

        object TargetProperty { get; }
    }

    [Flags]
    public enum XamlCompilationOptions
    {
        Skip = 1 << 0,
        Compile = 1 << 1
    }

    [AttributeUsage(AttributeTargets.Assembly | AttributeTargets.Module | AttributeTargets.Class, Inherited = false)]
    public sealed class XamlCompilationAttribute : Attribute
    {
        public XamlCompilationAttribute(XamlCompilationOptions xamlCompilationOptions)
        {
            XamlCompilationOptions = xamlCompilationOptions;
        }

        public XamlCompilationOptions XamlCompilationOptions { get; set; }
    }

    [AttributeUsage(AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class XamlResourceIdAttribute : Attribute
    {
        public XamlResourceIdAttribute(string resourceId, string path, Type type)
        {
            ResourceId = resourceId;
            Path = path;
            Type = type;
        }

        public string ResourceId { get; set; }

        public string Path { get; set; }

        public Type Type { get; set; }
    }

    public class XamlParseException : Exception
    {
        public XamlParseException(string message, IXmlLineInfo xmlInfo, Exception innerException = null)
            : base(xmlInfo != null && xmlInfo.HasLineInfo() ? $"Position {xmlInfo.LineNumber}:{xmlInfo.LinePosition}. {message}" : message, innerException)
        {
        }
    }
}

namespace Microsoft.Maui.Controls.Xaml.Internals
{
    public class XamlServiceProvider : IServiceProvider
    {
        private readonly Dictionary<Type, object> services = new Dictionary<Type, object>();

        public void Add(Type type, object service) => services[type] = service;

        public object GetService(Type serviceType) => services.TryGetValue(serviceType, out var s) ? s : null;
    }

    public class SimpleValueTargetProvider : IProvideValueTarget
    {
        private readonly object[] objectAndParents;

        /// <summary>
        /// The scopes and notused arguments are ignored in this stub, while MAUI keeps the scopes
        /// so its provider can also look names up for x:Reference, which this one cannot.
        /// </summary>
        public SimpleValueTargetProvider(object[] objectAndParents, object targetProperty, INameScope[] scopes, bool notused)
        {
            this.objectAndParents = objectAndParents;
            TargetProperty = targetProperty;
        }

        public object TargetObject => objectAndParents[0];

        public object TargetProperty { get; }
    }
}

namespace Microsoft.Maui.Controls.Internals
{
    public interface INameScope
    {
        object FindByName(string name);

        void RegisterName(string name, object scopedElement);
    }

    public class NameScope : INameScope
    {
        private static readonly ConditionalWeakTable<object, INameScope> Scopes = new ConditionalWeakTable<object, INameScope>();
        private readonly Dictionary<string, object> names = new Dictionary<string, object>();

        internal INameScope Outer { get; set; }

        public object FindByName(string name) => names.TryGetValue(name, out var o) ? o : Outer?.FindByName(name);

        public void RegisterName(string name, object scopedElement)
        {
            if (!names.TryAdd(name, scopedElement))
            {
                throw new ArgumentException($"An element with the name \"{name}\" already exists in this NameScope");
            }
        }

        /// <summary>
        /// Scopes live in a weak table keyed by any object in this stub, whereas MAUI stores them
        /// in an attached bindable property and these methods take a BindableObject.
        /// </summary>
        public static INameScope GetNameScope(object bindable) => bindable != null && Scopes.TryGetValue(bindable, out var s) ? s : null;

        public static void SetNameScope(object bindable, INameScope value) => Scopes.AddOrUpdate(bindable, value);
    }
}
