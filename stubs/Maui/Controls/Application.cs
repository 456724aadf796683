// Stand-in for MAUI's Application, DependencyService, MessagingCenter and Command (Microsoft.Maui.Controls).
// The host calls SendStart/SendSleep/SendResume in place of the platform's lifecycle.
using System.Windows.Input;

namespace Microsoft.Maui
{
    public interface IApplication
    {
    }

    public interface IPlatformApplication
    {
        static IPlatformApplication Current { get; set; }
        IServiceProvider Services { get; }
        IApplication Application { get; }
    }
}

namespace Microsoft.Maui.Controls
{
    public class Application : Element, IApplication
    {
        Page _mainPage;
        ResourceDictionary _resources;
        bool _started;

        public Application()
        {
            Current = this;
        }

        public static Application Current { get; set; }

        public ResourceDictionary Resources
        {
            get => _resources ??= new ResourceDictionary();
            set => _resources = value;
        }

        internal override ResourceDictionary LocalResources => _resources;

        public Page MainPage
        {
            get => _mainPage;
            set
            {
                if (_mainPage == value)
                {
                    return;
                }
                var old = _mainPage;
                RemoveLogicalChild(old);
                _mainPage = value;
                AddLogicalChild(value);
                if (_started)
                {
                    old?.SendDisappearing();
                    value?.SendAppearing();
                }
            }
        }

        protected virtual void OnStart()
        {
        }

        protected virtual void OnSleep()
        {
        }

        protected virtual void OnResume()
        {
        }

        public void SendStart()
        {
            _started = true;
            OnStart();
            MainPage?.SendAppearing();
        }

        public void SendSleep()
        {
            OnSleep();
            MainPage?.SendDisappearing();
        }

        public void SendResume()
        {
            OnResume();
            MainPage?.SendAppearing();
        }
    }

    public enum DependencyFetchTarget
    {
        GlobalInstance,
        NewInstance
    }

    public static class DependencyService
    {
        static readonly List<Type> Types = new();
        static readonly Dictionary<Type, Type> Implementations = new();
        static readonly Dictionary<Type, object> Instances = new();

        public static void Register<T>() where T : class
        {
            lock (Types)
            {
                if (!Types.Contains(typeof(T)))
                {
                    Types.Add(typeof(T));
                }
            }
        }

        public static void Register<T, TImpl>() where T : class where TImpl : class, T
        {
            lock (Types)
            {
                Implementations[typeof(T)] = typeof(TImpl);
            }
        }

        public static void RegisterSingleton<T>(T instance) where T : class
        {
            lock (Types)
            {
                Implementations[typeof(T)] = instance.GetType();
                Instances[instance.GetType()] = instance;
            }
        }

        public static T Get<T>(DependencyFetchTarget fetchTarget = DependencyFetchTarget.GlobalInstance) where T : class
        {
            lock (Types)
            {
                var type = Implementations.TryGetValue(typeof(T), out var impl) ? impl : Types.FirstOrDefault(t => typeof(T).IsAssignableFrom(t));
                if (type == null)
                {
                    return null;
                }
                if (fetchTarget == DependencyFetchTarget.NewInstance)
                {
                    return (T)Activator.CreateInstance(type);
                }
                if (!Instances.TryGetValue(type, out var instance))
                {
                    Instances[type] = instance = Activator.CreateInstance(type);
                }
                return (T)instance;
            }
        }
    }

    public static class MessagingCenter
    {
        /// <summary>
        /// Subscribers and callbacks are held by strong references here, so a subscriber that never
        /// unsubscribes stays alive and keeps getting messages. MAUI's MessagingCenter holds
        /// subscribers through weak references.
        /// </summary>
        static readonly List<(object Subscriber, string Message, Type Sender, Action<object> Callback)> Subscriptions = new();

        public static void Send<TSender>(TSender sender, string message) where TSender : class
        {
            List<Action<object>> callbacks;
            lock (Subscriptions)
            {
                callbacks = Subscriptions.Where(s => s.Message == message && s.Sender == typeof(TSender)).Select(s => s.Callback).ToList();
            }
            callbacks.ForEach(c => c(sender));
        }

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback, TSender source = null) where TSender : class
        {
            lock (Subscriptions)
            {
                Subscriptions.Add((subscriber, message, typeof(TSender), o =>
                {
                    if (source == null || source == o)
                    {
                        callback((TSender)o);
                    }
                }));
            }
        }

        public static void Unsubscribe<TSender>(object subscriber, string message) where TSender : class
        {
            lock (Subscriptions)
            {
                Subscriptions.RemoveAll(s => s.Subscriber == subscriber && s.Message == message && s.Sender == typeof(TSender));
            }
        }
    }

    public class Command : ICommand
    {
        readonly Action<object> _execute;
        readonly Func<object, bool> _canExecute;

        public Command(Action<object> execute, Func<object, bool> canExecute = null)
        {
            _execute = execute ?? throw new ArgumentNullException(nameof(execute));
            _canExecute = canExecute;
        }

        /// <summary>
        /// A null execute (or, in the next overload, a null canExecute) is not rejected here, since
        /// the wrapping lambda is never null. MAUI's Command throws ArgumentNullException in the
        /// constructor, while this stub throws NullReferenceException only when Execute (or
        /// CanExecute) runs.
        /// </summary>
        public Command(Action execute) : this(o => execute())
        {
        }

        public Command(Action execute, Func<bool> canExecute) : this(o => execute(), o => canExecute())
        {
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter) => _canExecute?.Invoke(parameter) ?? true;

        public void Execute(object parameter) => _execute(parameter);

        public void ChangeCanExecute() => CanExecuteChanged?.Invoke(this, EventArgs.Empty);
    }

    public sealed class Command<T> : Command
    {
        /// <summary>
        /// In the same way, a null execute or canExecute is not caught in this constructor, unlike
        /// MAUI's Command&lt;T&gt;, which throws ArgumentNullException.
        /// </summary>
        public Command(Action<T> execute) : base(o =>
        {
            if (IsValid(o))
            {
                execute((T)o);
            }
        })
        {
        }

        public Command(Action<T> execute, Func<T, bool> canExecute) : base(o =>
        {
            if (IsValid(o))
            {
                execute((T)o);
            }
        }, o => IsValid(o) && canExecute((T)o))
        {
        }

        static bool IsValid(object o) => o is T || (o == null && (!typeof(T).IsValueType || Nullable.GetUnderlyingType(typeof(T)) != null));
    }
}
