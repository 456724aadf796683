// Stand-in for MAUI's Shell (Microsoft.Maui.Controls): items, sections and contents with routes, flyout visibility,
// GoToAsync ("//route", "route?k=v", ".."), Routing.RegisterRoute with pages from the app's services, IQueryAttributable.
using Microsoft.Extensions.DependencyInjection;

namespace Microsoft.Maui.Controls
{
    public interface IQueryAttributable
    {
        void ApplyQueryAttributes(IDictionary<string, object> query);
    }

    public static class Routing
    {
        static readonly Dictionary<string, Type> Routes = new();

        public static readonly BindableProperty RouteProperty = BindableProperty.CreateAttached("Route", typeof(string), typeof(Routing), null);

        public static string GetRoute(BindableObject obj) => (string)obj.GetValue(RouteProperty);
        public static void SetRoute(BindableObject obj, string value) => obj.SetValue(RouteProperty, value);

        public static void RegisterRoute(string route, Type type)
        {
            lock (Routes)
            {
                Routes[route] = type;
            }
        }

        public static void UnRegisterRoute(string route)
        {
            lock (Routes)
            {
                Routes.Remove(route);
            }
        }

        internal static Type FindRoute(string route)
        {
            lock (Routes)
            {
                // Beyond the exact route key, a name equal to a registered type's short name also
                // resolves here; MAUI resolves only routes registered under that exact string.
                return Routes.TryGetValue(route, out var type) ? type : Routes.Values.FirstOrDefault(t => t.Name == route);
            }
        }

        public static object CreateInstance(Type type)
        {
            var services = IPlatformApplication.Current?.Services;
            return services != null ? ActivatorUtilities.GetServiceOrCreateInstance(services, type) : Activator.CreateInstance(type);
        }
    }

    public sealed class ShellNavigationState
    {
        public ShellNavigationState(string location)
        {
            OriginalLocation = location ?? "";
        }

        public ShellNavigationState(Uri location) : this(location?.OriginalString)
        {
        }

        internal string OriginalLocation { get; }
        public Uri Location => new(OriginalLocation, UriKind.Relative);
        public static implicit operator ShellNavigationState(string value) => new(value);
        public static implicit operator ShellNavigationState(Uri uri) => new(uri);
        public override string ToString() => OriginalLocation;
    }

    public class BaseShellItem : Element
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(BaseShellItem));
        public static readonly BindableProperty IconProperty = BindableProperty.Create(nameof(Icon), typeof(ImageSource), typeof(BaseShellItem), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty IsVisibleProperty = BindableProperty.Create(nameof(IsVisible), typeof(bool), typeof(BaseShellItem), true);
        public static readonly BindableProperty IsEnabledProperty = BindableProperty.Create(nameof(IsEnabled), typeof(bool), typeof(BaseShellItem), true);
        public static readonly BindableProperty FlyoutItemIsVisibleProperty = BindableProperty.Create(nameof(FlyoutItemIsVisible), typeof(bool), typeof(BaseShellItem), true);

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource Icon { get => (ImageSource)GetValue(IconProperty); set => SetValue(IconProperty, value); }
        public bool IsVisible { get => (bool)GetValue(IsVisibleProperty); set => SetValue(IsVisibleProperty, value); }
        public bool IsEnabled { get => (bool)GetValue(IsEnabledProperty); set => SetValue(IsEnabledProperty, value); }
        public bool FlyoutItemIsVisible { get => (bool)GetValue(FlyoutItemIsVisibleProperty); set => SetValue(FlyoutItemIsVisibleProperty, value); }
        public string Route { get => Routing.GetRoute(this); set => Routing.SetRoute(this, value); }

        internal Shell FindShell()
        {
            for (var e = Parent; e != null; e = e.Parent)
            {
                if (e is Shell shell)
                {
                    return shell;
                }
            }
            return null;
        }
    }

    [ContentProperty(nameof(Content))]
    public class ShellContent : BaseShellItem
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(object), typeof(ShellContent), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty ContentTemplateProperty = BindableProperty.Create(nameof(ContentTemplate), typeof(DataTemplate), typeof(ShellContent));

        public object Content { get => GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public DataTemplate ContentTemplate { get => (DataTemplate)GetValue(ContentTemplateProperty); set => SetValue(ContentTemplateProperty, value); }

        public Page Page
        {
            get
            {
                if (Content == null && ContentTemplate != null)
                {
                    Content = ContentTemplate.CreateContent();
                }
                return Content as Page;
            }
        }

        /// <summary>
        /// Matching a content by its template type's short or full name, and the type-name route
        /// set by the implicit page conversion below, exist only in this stub; MAUI gives such
        /// contents generated implicit routes instead.
        /// </summary>
        internal bool Matches(string route) => Route == route || ContentTemplate?.Type?.Name == route || ContentTemplate?.Type?.FullName == route;

        public static implicit operator ShellContent(TemplatedPage page) => new() { Content = page, Route = page.GetType().Name };
    }

    [ContentProperty(nameof(Items))]
    public class ShellSection : BaseShellItem
    {
        ShellContent _current;

        public ShellSection()
        {
            Items = new ElementCollection<ShellContent>(this);
            Nav = new PageStack(this);
        }

        public IList<ShellContent> Items { get; }
        internal PageStack Nav { get; }
        public IReadOnlyList<Page> Stack => Nav.NavigationStack;
        public Page CurrentPage => Nav.Top;

        public ShellContent CurrentItem
        {
            get => _current ?? Items.FirstOrDefault();
            set
            {
                _current = value;
                FindShell()?.SyncCurrentPage();
            }
        }

        internal void SelectRaw(ShellContent content) => _current = content;

        public static implicit operator ShellSection(ShellContent content)
        {
            var section = new ShellSection();
            section.Items.Add(content);
            section.SetBinding(TitleProperty, new Binding(nameof(Title), source: content));
            return section;
        }

        public static implicit operator ShellSection(TemplatedPage page) => (ShellContent)page;
    }

    public class Tab : ShellSection
    {
    }

    [ContentProperty(nameof(Items))]
    public class ShellItem : BaseShellItem
    {
        ShellSection _current;

        public ShellItem()
        {
            Items = new ElementCollection<ShellSection>(this);
        }

        public IList<ShellSection> Items { get; }

        public ShellSection CurrentItem
        {
            get => _current ?? Items.FirstOrDefault();
            set
            {
                _current = value;
                FindShell()?.SyncCurrentPage();
            }
        }

        internal void SelectRaw(ShellSection section) => _current = section;

        public static implicit operator ShellItem(ShellSection section)
        {
            var item = new ShellItem();
            item.Items.Add(section);
            item.SetBinding(TitleProperty, new Binding(nameof(Title), source: section));
            return item;
        }

        public static implicit operator ShellItem(ShellContent content) => (ShellSection)content;
        public static implicit operator ShellItem(TemplatedPage page) => (ShellSection)(ShellContent)page;
        public static implicit operator ShellItem(MenuItem menuItem) => new MenuShellItem(menuItem);
    }

    public class FlyoutItem : ShellItem
    {
    }

    public class TabBar : ShellItem
    {
    }

    public sealed class MenuShellItem : ShellItem
    {
        public MenuShellItem(MenuItem menuItem)
        {
            MenuItem = menuItem;
            AddLogicalChild(menuItem);
            SetBinding(TitleProperty, new Binding(nameof(MenuItem.Text), source: menuItem));
        }

        public MenuItem MenuItem { get; }
    }

    [ContentProperty(nameof(Items))]
    public class Shell : Page
    {
        public static readonly BindableProperty FlyoutBehaviorProperty = BindableProperty.CreateAttached("FlyoutBehavior", typeof(FlyoutBehavior), typeof(Shell), FlyoutBehavior.Flyout);
        public static readonly BindableProperty NavBarIsVisibleProperty = BindableProperty.CreateAttached("NavBarIsVisible", typeof(bool), typeof(Shell), true);
        public static readonly BindableProperty FlyoutHeaderProperty = BindableProperty.Create(nameof(FlyoutHeader), typeof(object), typeof(Shell), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty FlyoutHeaderBehaviorProperty = BindableProperty.Create(nameof(FlyoutHeaderBehavior), typeof(FlyoutHeaderBehavior), typeof(Shell), FlyoutHeaderBehavior.Default);
        public static readonly BindableProperty ItemTemplateProperty = BindableProperty.Create(nameof(ItemTemplate), typeof(DataTemplate), typeof(Shell));
        public static readonly BindableProperty MenuItemTemplateProperty = BindableProperty.Create(nameof(MenuItemTemplate), typeof(DataTemplate), typeof(Shell));

        ShellItem _current;
        Page _shown;

        public Shell()
        {
            Items = new ElementCollection<ShellItem>(this);
        }

        public static Shell Current => Application.Current?.MainPage as Shell;

        public IList<ShellItem> Items { get; }
        public object FlyoutHeader { get => GetValue(FlyoutHeaderProperty); set => SetValue(FlyoutHeaderProperty, value); }
        public FlyoutHeaderBehavior FlyoutHeaderBehavior { get => (FlyoutHeaderBehavior)GetValue(FlyoutHeaderBehaviorProperty); set => SetValue(FlyoutHeaderBehaviorProperty, value); }
        public FlyoutBehavior FlyoutBehavior { get => (FlyoutBehavior)GetValue(FlyoutBehaviorProperty); set => SetValue(FlyoutBehaviorProperty, value); }
        public DataTemplate ItemTemplate { get => (DataTemplate)GetValue(ItemTemplateProperty); set => SetValue(ItemTemplateProperty, value); }
        public DataTemplate MenuItemTemplate { get => (DataTemplate)GetValue(MenuItemTemplateProperty); set => SetValue(MenuItemTemplateProperty, value); }

        public static FlyoutBehavior GetFlyoutBehavior(BindableObject obj) => (FlyoutBehavior)obj.GetValue(FlyoutBehaviorProperty);
        public static void SetFlyoutBehavior(BindableObject obj, FlyoutBehavior value) => obj.SetValue(FlyoutBehaviorProperty, value);
        public static bool GetNavBarIsVisible(BindableObject obj) => (bool)obj.GetValue(NavBarIsVisibleProperty);
        public static void SetNavBarIsVisible(BindableObject obj, bool value) => obj.SetValue(NavBarIsVisibleProperty, value);

        public ShellItem CurrentItem
        {
            get => _current ?? Items.FirstOrDefault(i => i is not MenuShellItem);
            set
            {
                _current = value;
                SyncCurrentPage();
            }
        }

        public Page CurrentPage => CurrentItem?.CurrentItem?.CurrentPage;

        public ShellNavigationState CurrentState
        {
            get
            {
                // The location holds only the content's route and the pushed pages' routes, such
                // as //main/detail; MAUI also puts explicitly set item and section routes into it.
                var section = CurrentItem?.CurrentItem;
                var routes = new[] { section?.CurrentItem?.Route ?? section?.CurrentItem?.ContentTemplate?.Type?.Name }
                    .Concat(section?.Nav.Pushed.Select(p => Routing.GetRoute(p) ?? p.GetType().Name) ?? Enumerable.Empty<string>());
                return new ShellNavigationState("//" + string.Join("/", routes));
            }
        }

        public Task GoToAsync(ShellNavigationState state) => GoToAsync(state, (IDictionary<string, object>)null);

        /// <summary>
        /// The animate flag is ignored, and every GoToAsync overload finishes its work before
        /// returning a completed task, unlike MAUI, where navigation is awaited and may animate.
        /// </summary>
        public Task GoToAsync(ShellNavigationState state, bool animate) => GoToAsync(state);

        public Task GoToAsync(ShellNavigationState state, IDictionary<string, object> parameters)
        {
            var location = state.OriginalLocation;
            var query = new Dictionary<string, object>();
            var mark = location.IndexOf('?');
            if (mark >= 0)
            {
                foreach (var pair in location[(mark + 1)..].Split('&', StringSplitOptions.RemoveEmptyEntries))
                {
                    var eq = pair.IndexOf('=');
                    var key = Uri.UnescapeDataString(eq < 0 ? pair : pair[..eq]);
                    query[key] = eq < 0 ? "" : Uri.UnescapeDataString(pair[(eq + 1)..].Replace('+', ' '));
                }
                location = location[..mark];
            }
            foreach (var pair in parameters ?? new Dictionary<string, object>())
            {
                query[pair.Key] = pair.Value;
            }
            var absolute = location.StartsWith("//");
            var segments = location.Split('/', StringSplitOptions.RemoveEmptyEntries);
            for (var i = 0; i < segments.Length; i++)
            {
                var segment = segments[i];
                var section = CurrentItem?.CurrentItem;
                if (segment == "..")
                {
                    section?.Nav.PopRaw();
                }
                else if ((absolute && i == 0) || Routing.FindRoute(segment) == null)
                {
                    var content = FindContent(segment) ?? throw new ArgumentException($"unable to figure out route for: {segment}", nameof(state));
                    var target = (ShellSection)content.Parent;
                    var item = (ShellItem)target.Parent;
                    if (i == 0 || target != section)
                    {
                        while (target.Nav.PopRaw() != null)
                        {
                        }
                    }
                    target.SelectRaw(content);
                    item.SelectRaw(target);
                    _current = item;
                }
                else if (section != null)
                {
                    var page = (Page)Routing.CreateInstance(Routing.FindRoute(segment));
                    Routing.SetRoute(page, segment);
                    section.Nav.PushRaw(page);
                }
            }
            var current = CurrentPage;
            // Only IQueryAttributable receives the query here, on the page and on its
            // BindingContext; MAUI also sets properties marked with QueryPropertyAttribute, which
            // this stub does not do.
            if (query.Count > 0 && current != null)
            {
                (current as IQueryAttributable)?.ApplyQueryAttributes(query);
                (current.BindingContext as IQueryAttributable)?.ApplyQueryAttributes(query);
            }
            SyncCurrentPage();
            return Task.CompletedTask;
        }

        ShellContent FindContent(string route)
        {
            foreach (var item in Items)
            {
                foreach (var section in item.Items)
                {
                    if (item.Route == route || section.Route == route)
                    {
                        return section.CurrentItem;
                    }
                    var content = section.Items.FirstOrDefault(c => c.Matches(route));
                    if (content != null)
                    {
                        return content;
                    }
                }
            }
            return null;
        }

        internal override void OnAppeared() => SyncCurrentPage();

        internal override void OnDisappeared() => _shown?.SendDisappearing();

        internal void SyncCurrentPage()
        {
            if (!HasAppeared)
            {
                return;
            }
            var page = CurrentPage;
            if (page == _shown)
            {
                return;
            }
            var previous = _shown;
            _shown = page;
            previous?.SendDisappearing();
            page?.SendAppearing();
            if (page != null && _shown == page)
            {
                page.SendNavigatedTo(previous);
            }
        }
    }
}
