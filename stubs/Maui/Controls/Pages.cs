// Stand-in for MAUI's pages and navigation (Microsoft.Maui.Controls): Page lifecycle, toolbar items, alerts that are
// logged to Page.AlertLog and answered from Page.AlertAnswers, ContentPage, INavigation stacks, platform-specific attached props.
using System.Collections.Concurrent;

namespace Microsoft.Maui.Controls
{
    public sealed class NavigatedToEventArgs : EventArgs
    {
        internal NavigatedToEventArgs(Page previousPage)
        {
            PreviousPage = previousPage;
        }

        public Page PreviousPage { get; }
    }

    public interface INavigation
    {
        IReadOnlyList<Page> NavigationStack { get; }
        Task PushAsync(Page page);
        Task<Page> PopAsync();
        Task PopToRootAsync();
    }

    public class Page : VisualElement
    {
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title), typeof(string), typeof(Page));
        public static readonly BindableProperty IconImageSourceProperty = BindableProperty.Create(nameof(IconImageSource), typeof(ImageSource), typeof(Page), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty IsBusyProperty = BindableProperty.Create(nameof(IsBusy), typeof(bool), typeof(Page), false);

        public static List<string> AlertLog { get; } = new();
        public static ConcurrentQueue<string> AlertAnswers { get; } = new();

        ElementCollection<ToolbarItem> _toolbarItems;

        public string Title { get => (string)GetValue(TitleProperty); set => SetValue(TitleProperty, value); }
        public ImageSource IconImageSource { get => (ImageSource)GetValue(IconImageSourceProperty); set => SetValue(IconImageSourceProperty, value); }
        public bool IsBusy { get => (bool)GetValue(IsBusyProperty); set => SetValue(IsBusyProperty, value); }
        public IList<ToolbarItem> ToolbarItems => _toolbarItems ??= new ElementCollection<ToolbarItem>(this);
        public bool HasAppeared { get; private set; }

        public event EventHandler Appearing;
        public event EventHandler Disappearing;
        public event EventHandler<NavigatedToEventArgs> NavigatedTo;

        protected virtual void OnAppearing()
        {
        }

        protected virtual void OnDisappearing()
        {
        }

        protected virtual void OnNavigatedTo(NavigatedToEventArgs args)
        {
        }

        protected virtual bool OnBackButtonPressed() => false;

        public void SendAppearing()
        {
            if (HasAppeared)
            {
                return;
            }
            HasAppeared = true;
            OnAppearing();
            Appearing?.Invoke(this, EventArgs.Empty);
            OnAppeared();
        }

        public void SendDisappearing()
        {
            if (!HasAppeared)
            {
                return;
            }
            HasAppeared = false;
            OnDisappearing();
            Disappearing?.Invoke(this, EventArgs.Empty);
            OnDisappeared();
        }

        internal virtual void OnAppeared()
        {
        }

        internal virtual void OnDisappeared()
        {
        }

        internal void SendNavigatedTo(Page previousPage)
        {
            var args = new NavigatedToEventArgs(previousPage);
            OnNavigatedTo(args);
            NavigatedTo?.Invoke(this, args);
        }

        public bool SendBackButtonPressed()
        {
            if (OnBackButtonPressed())
            {
                return true;
            }
            if (Navigation.NavigationStack.Count > 1)
            {
                Navigation.PopAsync();
                return true;
            }
            return false;
        }

        public Task DisplayAlert(string title, string message, string cancel)
        {
            Alert(title, message, cancel);
            return Task.CompletedTask;
        }

        public Task<bool> DisplayAlert(string title, string message, string accept, string cancel)
        {
            var answer = Alert(title, message, accept, cancel);
            return Task.FromResult(string.Equals(answer, accept, StringComparison.OrdinalIgnoreCase));
        }

        static string Alert(string title, string message, params string[] buttons)
        {
            // With no queued answer the last button is picked, which is the cancel text in both
            // DisplayAlert forms, so the two-button form gives false; MAUI instead shows a dialog
            // and waits for the user's tap.
            var answer = AlertAnswers.TryDequeue(out var queued) ? queued : buttons.Last();
            lock (AlertLog)
            {
                AlertLog.Add($"{title}: {message} [{string.Join("|", buttons)}] -> {answer}");
            }
            return answer;
        }
    }

    public class TemplatedPage : Page
    {
    }

    [ContentProperty(nameof(Content))]
    public class ContentPage : TemplatedPage
    {
        public static readonly BindableProperty ContentProperty = BindableProperty.Create(nameof(Content), typeof(View), typeof(ContentPage), propertyChanged: SwapLogicalChild);
        public static readonly BindableProperty HideSoftInputOnTappedProperty = BindableProperty.Create(nameof(HideSoftInputOnTapped), typeof(bool), typeof(ContentPage), false);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool HideSoftInputOnTapped { get => (bool)GetValue(HideSoftInputOnTappedProperty); set => SetValue(HideSoftInputOnTappedProperty, value); }
    }

    /// <summary>
    /// Only the TitleView attached property is kept here; MAUI's NavigationPage also takes a root
    /// page and keeps its own stack with push and pop, and this stub has none of that.
    /// </summary>
    public class NavigationPage : Page
    {
        public static readonly BindableProperty TitleViewProperty = BindableProperty.CreateAttached("TitleView", typeof(View), typeof(NavigationPage), null, propertyChanged: SwapLogicalChild);

        public static View GetTitleView(BindableObject bindable) => (View)bindable.GetValue(TitleViewProperty);
        public static void SetTitleView(BindableObject bindable, View value) => bindable.SetValue(TitleViewProperty, value);
    }

    internal sealed class PageStack : INavigation
    {
        readonly Page _root;
        readonly ShellSection _section;
        readonly List<Page> _pushed = new();

        public PageStack(Page root)
        {
            _root = root;
        }

        public PageStack(ShellSection section)
        {
            _section = section;
        }

        Page Root => _section != null ? _section.CurrentItem?.Page : _root;
        public IReadOnlyList<Page> NavigationStack => new[] { Root }.Where(p => p != null).Concat(_pushed).ToList();
        public IReadOnlyList<Page> Pushed => _pushed;
        public Page Top => _pushed.Count > 0 ? _pushed[^1] : Root;

        /// <summary>
        /// Push and pop finish at once and return a completed task with no animation, whereas
        /// MAUI's navigation awaits the platform's page transition.
        /// </summary>
        public Task PushAsync(Page page)
        {
            PushRaw(page);
            Sync();
            return Task.CompletedTask;
        }

        public Task<Page> PopAsync()
        {
            var page = PopRaw();
            Sync();
            return Task.FromResult(page);
        }

        public Task PopToRootAsync()
        {
            while (_pushed.Count > 0)
            {
                PopRaw();
            }
            Sync();
            return Task.CompletedTask;
        }

        internal void PushRaw(Page page)
        {
            _pushed.Add(page);
            _section?.AddLogicalChild(page);
        }

        internal Page PopRaw()
        {
            if (_pushed.Count == 0)
            {
                return null;
            }
            var page = _pushed[^1];
            _pushed.RemoveAt(_pushed.Count - 1);
            _section?.RemoveLogicalChild(page);
            return page;
        }

        void Sync() => (_section?.Parent?.Parent as Shell)?.SyncCurrentPage();
    }
}

namespace Microsoft.Maui.Controls.PlatformConfiguration.iOSSpecific
{
    public static class Page
    {
        public static readonly BindableProperty UseSafeAreaProperty = BindableProperty.CreateAttached("UseSafeArea", typeof(bool), typeof(Page), false);

        public static bool GetUseSafeArea(BindableObject element) => (bool)element.GetValue(UseSafeAreaProperty);
        public static void SetUseSafeArea(BindableObject element, bool value) => element.SetValue(UseSafeAreaProperty, value);
    }
}

namespace Microsoft.Maui.Controls.PlatformConfiguration.AndroidSpecific
{
    public enum WindowSoftInputModeAdjust { Pan, Resize, Unspecified }

    public static class Application
    {
        public static readonly BindableProperty WindowSoftInputModeAdjustProperty = BindableProperty.CreateAttached("WindowSoftInputModeAdjust", typeof(WindowSoftInputModeAdjust), typeof(Application), WindowSoftInputModeAdjust.Pan);

        public static WindowSoftInputModeAdjust GetWindowSoftInputModeAdjust(BindableObject element) => (WindowSoftInputModeAdjust)element.GetValue(WindowSoftInputModeAdjustProperty);
        public static void SetWindowSoftInputModeAdjust(BindableObject element, WindowSoftInputModeAdjust value) => element.SetValue(WindowSoftInputModeAdjustProperty, value);
    }
}
