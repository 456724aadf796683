// Stands in for the phone's screen and finger: prints the current page as text (each element's type, x:Name, text or value,
// list rows through their templates, tabs, flyout, new alerts and outside requests) and taps, types, goes back and navigates
// like a user, running the app's work on a HostSynchronizationContext until it settles. Used by stubs/MauiHost and the tests.
using System.Collections;
using System.Diagnostics;
using System.Globalization;
using System.Reflection;
using System.Text;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Hosting;
using Microsoft.Maui.Media;

namespace Microsoft.Maui.Controls.Hosting
{
    public sealed class HostDriver
    {
        static readonly string[] CaptionNames = { "LabelText", "PlaceholderText", "Placeholder", "Label", "PickerTitle", "HeaderText" };
        static readonly string[] ValueNames = { "Value", "DisplayText", "Text", "Date", "Time", "IsChecked", "SelectedItem", "Content", "Source" };
        static readonly Dictionary<(Type, string), PropertyInfo> Properties = new();

        readonly HostSynchronizationContext _context = new();
        int _alerts;
        int _requests;
        int _errors;

        public HostDriver()
        {
            lock (Page.AlertLog)
            {
                _alerts = Page.AlertLog.Count;
            }
            lock (HostLog.Requests)
            {
                _requests = HostLog.Requests.Count;
            }
        }

        public int QuietMilliseconds { get; set; } = 200;
        public int TimeoutMilliseconds { get; set; } = 30000;
        public List<string> Errors { get; } = new();

        public Page CurrentPage
        {
            get
            {
                var main = Application.Current?.MainPage;
                if (main is Shell shell)
                {
                    return shell.CurrentPage ?? shell;
                }
                return main?.Navigation.NavigationStack.LastOrDefault() ?? main;
            }
        }

        public void Start(MauiApp app) => Run(() => ((Application)app.Application).SendStart());

        public void Run(Action action)
        {
            var previous = SynchronizationContext.Current;
            SynchronizationContext.SetSynchronizationContext(_context);
            try
            {
                try
                {
                    action?.Invoke();
                }
                catch (Exception ex)
                {
                    Report(ex);
                }
                Settle();
            }
            finally
            {
                SynchronizationContext.SetSynchronizationContext(previous);
            }
        }

        public void Tap(string nameOrText, int? row = null)
        {
            var (target, listRow) = Find(nameOrText, row, false);
            Run(TapAction(target, listRow) ?? throw new InvalidOperationException($"'{nameOrText}' ({target.GetType().Name}) is not tappable"));
        }

        public void Type(string name, string text)
        {
            var (target, _) = Find(name, null, true);
            Run(() => Method(target, "Input", typeof(string)).Invoke(target, new object[] { text }));
        }

        public bool Back()
        {
            var handled = false;
            Run(() => handled = CurrentPage?.SendBackButtonPressed() == true);
            return handled;
        }

        public void Go(string route)
        {
            Task task = null;
            Run(() => task = (Shell.Current ?? throw new InvalidOperationException("the main page is not a Shell")).GoToAsync(route));
            if (task?.IsFaulted == true)
            {
                Report(task.Exception);
            }
        }

        public void Answer(string button) => Page.AlertAnswers.Enqueue(button);

        public void Photo(string file) => MediaPicker.QueuedPhotos.Enqueue(Path.GetFullPath(file));

        public void Location(double latitude, double longitude) => Geolocation.HostLocation = new Location(latitude, longitude) { Accuracy = 5 };

        public string Print()
        {
            var lines = new List<string>();
            var page = CurrentPage;
            var shell = Shell.Current;
            if (page == null)
            {
                lines.Add("== (no page)");
            }
            else
            {
                lines.Add($"== {page.GetType().Name}{(string.IsNullOrEmpty(page.Title) ? "" : $" \"{page.Title}\"")}{(shell != null ? " " + shell.CurrentState : "")}{(page.IsBusy ? " (busy)" : "")}");
                if (page is not Shell)
                {
                    foreach (var child in page.LogicalChildren.ToList())
                    {
                        Write(lines, child, 0);
                    }
                }
            }
            if (shell != null)
            {
                var item = shell.CurrentItem;
                AddBar(lines, "Tabs: ", item?.Items.Where(s => s.IsVisible), item?.CurrentItem);
                AddBar(lines, "Top tabs: ", item?.CurrentItem?.Items.Where(c => c.IsVisible), item?.CurrentItem?.CurrentItem);
                if (FlyoutEnabled(shell))
                {
                    AddBar(lines, "Flyout: ", FlyoutItems(shell), item);
                }
            }
            lock (Page.AlertLog)
            {
                lines.AddRange(Page.AlertLog.Skip(_alerts).Select(a => "Alert: " + OneLine(a)));
                _alerts = Page.AlertLog.Count;
            }
            lock (HostLog.Requests)
            {
                lines.AddRange(HostLog.Requests.Skip(_requests).Select(r => "Request: " + OneLine(r)));
                _requests = HostLog.Requests.Count;
            }
            lock (Errors)
            {
                lines.AddRange(Errors.Skip(_errors).Select(e => "Error: " + e));
                _errors = Errors.Count;
            }
            return string.Join(Environment.NewLine, lines) + Environment.NewLine;
        }

        void Settle()
        {
            var watch = Stopwatch.StartNew();
            var quietSince = 0L;
            while (true)
            {
                if (_context.RunPending(Report) || _context.Busy)
                {
                    quietSince = watch.ElapsedMilliseconds;
                }
                else if (watch.ElapsedMilliseconds - quietSince >= QuietMilliseconds)
                {
                    return;
                }
                if (watch.ElapsedMilliseconds > TimeoutMilliseconds)
                {
                    Report(new TimeoutException($"still busy after {TimeoutMilliseconds} ms: {_context.Operations} handlers, {HostSynchronizationContext.Requests} requests"));
                    return;
                }
                _context.Wait(10);
            }
        }

        void Report(Exception ex)
        {
            while ((ex is TargetInvocationException || ex is AggregateException) && ex.InnerException != null)
            {
                ex = ex.InnerException;
            }
            var at = ex.StackTrace?.Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.Length > 0);
            lock (Errors)
            {
                Errors.Add($"{ex.GetType().Name}: {ex.Message}{(at == null ? "" : $" ({at})")}");
            }
        }

        static void AddBar(List<string> lines, string title, IEnumerable<BaseShellItem> items, BaseShellItem current)
        {
            var list = items?.Where(i => !string.IsNullOrEmpty(i.Title)).ToList();
            if (list?.Count > 1 || (title == "Flyout: " && list?.Count > 0))
            {
                lines.Add(title + string.Join(" | ", list.Select(i => i.Title + (i == current ? "*" : ""))));
            }
        }

        static IEnumerable<ShellItem> FlyoutItems(Shell shell) => shell.Items.Where(i => i is not TabBar && i.IsVisible && i.FlyoutItemIsVisible);

        static bool FlyoutEnabled(Shell shell)
        {
            var section = shell.CurrentItem?.CurrentItem;
            foreach (var x in new BindableObject[] { shell.CurrentPage, section?.CurrentItem, section, shell.CurrentItem })
            {
                if (x != null && x.IsSet(Shell.FlyoutBehaviorProperty))
                {
                    return Shell.GetFlyoutBehavior(x) != FlyoutBehavior.Disabled;
                }
            }
            return shell.FlyoutBehavior != FlyoutBehavior.Disabled;
        }

        void Write(List<string> lines, Element e, int depth)
        {
            if (e is GestureRecognizer || e is ImageSource)
            {
                return;
            }
            var indent = new string(' ', depth * 2);
            if (e is VisualElement { IsVisible: false })
            {
                if (Property(e.GetType(), "HeaderText") != null)
                {
                    lines.Add(indent + Describe(e, null) + " (hidden)");
                }
                return;
            }
            var rows = Rows(e);
            var line = Describe(e, rows);
            if (line != null)
            {
                lines.Add(indent + line);
                indent += "  ";
                depth++;
            }
            if (rows == null)
            {
                foreach (var child in e.LogicalChildren.ToList())
                {
                    Write(lines, child, depth);
                }
                return;
            }
            for (var i = 0; i < rows.Count; i++)
            {
                var rowLines = new List<string>();
                if (rows[i].View != null)
                {
                    Write(rowLines, rows[i].View, depth + 1);
                }
                var head = $"{indent}[{i}]{(rows[i].Text == null ? "" : " " + rows[i].Text)}";
                if (rowLines.Count == 1)
                {
                    lines.Add(head + " " + rowLines[0].TrimStart());
                }
                else
                {
                    lines.Add(head);
                    lines.AddRange(rowLines);
                }
            }
        }

        static string Describe(Element e, List<(string Text, Element View)> rows)
        {
            var name = e.StyleId;
            var caption = CaptionNames.Select(n => Get(e, n) as string).FirstOrDefault(s => !string.IsNullOrEmpty(s));
            var value = ValueNames.Select(n => Property(e.GetType(), n)).Where(p => p != null).Select(p => Format(p.GetValue(e))).FirstOrDefault(v => v != null);
            var tap = e is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().Any();
            if (value == "\"\"" && caption == null && name == null)
            {
                value = null;
            }
            if (name == null && caption == null && value == null && rows == null && !tap && !(e is MenuItem) && Method(e, "SendClicked") == null)
            {
                return null;
            }
            var text = new StringBuilder(e.GetType().Name);
            text.Append(name == null ? "" : " #" + name).Append(caption == null ? "" : $" [{caption}]").Append(value == null ? "" : " " + value);
            text.Append(rows == null ? "" : $" ({rows.Count} rows)").Append(tap ? " (tap)" : "");
            text.Append(Get(e, "IsEnabled") is false ? " (disabled)" : "").Append(Get(e, "IsRunning") is true ? " (running)" : "");
            text.Append(Get(e, "HasError") is true ? $" !{Get(e, "ErrorText")}" : "");
            return text.ToString();
        }

        static string Format(object o) => o switch
        {
            null => null,
            string s => "\"" + OneLine(s) + "\"",
            DateTime d => d.ToString(d.TimeOfDay == TimeSpan.Zero ? "yyyy-MM-dd" : "yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture),
            TimeSpan t => t.ToString(@"hh\:mm", CultureInfo.InvariantCulture),
            IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
            FileImageSource f => f.File,
            UriImageSource u => u.Uri?.ToString(),
            Element => null,
            _ => o.ToString() == o.GetType().FullName ? "{" + o.GetType().Name + "}" : o.ToString()
        };

        static string OneLine(string text) => text.Replace("\r", "").Replace("\n", "\\n");

        static List<(string Text, Element View)> Rows(Element e)
        {
            if (e is ListView list)
            {
                return list.ItemViews.Select(v => ((string)null, (Element)v)).ToList();
            }
            if (Method(e, "RaiseTap", typeof(int)) == null)
            {
                return null;
            }
            if (Get(e, "Rows") is IEnumerable rows)
            {
                return rows.Cast<object>().Select(r => (Get(r, "IsGroupRow") is true ? "group " + Format(Get(r, "Text")) : null, Get(r, "View") as Element)).ToList();
            }
            if (Get(e, "Appointments") is IEnumerable appointments)
            {
                return appointments.Cast<object>().Select(a => ($"{Format(Get(a, "Subject"))} {Format(Get(a, "Start"))} - {Format(Get(a, "End"))}", (Element)null)).ToList();
            }
            return null;
        }

        (Element Element, int? ListRow) Find(string key, int? row, bool inputs)
        {
            var all = new List<(Element E, int? Row)>();
            var page = CurrentPage;
            if (page != null && page is not Shell)
            {
                foreach (var child in page.LogicalChildren.ToList())
                {
                    Collect(all, child, null);
                }
            }
            if (inputs)
            {
                all = all.Where(c => Method(c.E, "Input", typeof(string)) != null).ToList();
            }
            for (var level = 0; level < 4; level++)
            {
                if (level == 3 && !inputs && FindInShell(key) is Element shellItem)
                {
                    return (shellItem, null);
                }
                var matches = all.Where(c => Matches(c.E, key, level)).ToList();
                if (matches.Count == 0)
                {
                    continue;
                }
                if (row is not int r)
                {
                    return (matches[0].E, null);
                }
                if (Rows(matches[0].E) is { } rows)
                {
                    return r >= 0 && r < rows.Count ? (matches[0].E, r) : throw new InvalidOperationException($"'{key}' has no row {r} ({rows.Count} rows)");
                }
                var inRow = matches.Where(m => m.Row == r).OrderBy(m => m.E is View v && v.GestureRecognizers.Count > 0 ? 0 : 1).FirstOrDefault();
                if (inRow.E != null)
                {
                    return (inRow.E, null);
                }
                return r >= 0 && r < matches.Count ? (matches[r].E, null) : throw new InvalidOperationException($"no '{key}' in row {r}");
            }
            throw new InvalidOperationException($"no {(inputs ? "input" : "element")} named or showing '{key}' on {page?.GetType().Name}");
        }

        static void Collect(List<(Element E, int? Row)> all, Element e, int? row)
        {
            if (e is GestureRecognizer || e is ImageSource)
            {
                return;
            }
            if (e is VisualElement { IsVisible: false })
            {
                if (Property(e.GetType(), "HeaderText") != null)
                {
                    all.Add((e, row));
                }
                return;
            }
            all.Add((e, row));
            if (Rows(e) is { } rows)
            {
                for (var i = 0; i < rows.Count; i++)
                {
                    if (rows[i].View != null)
                    {
                        Collect(all, rows[i].View, i);
                    }
                }
                return;
            }
            foreach (var child in e.LogicalChildren.ToList())
            {
                Collect(all, child, row);
            }
        }

        static bool Matches(Element e, string key, int level)
        {
            if (level == 0)
            {
                return e.StyleId == key || e.AutomationId == key;
            }
            var texts = CaptionNames.Concat(new[] { "DisplayText", "Text", "Content", "Title" }).Select(n => Get(e, n) as string).Where(s => !string.IsNullOrEmpty(s));
            if (level == 2)
            {
                return string.Equals(e.GetType().Name, key, StringComparison.OrdinalIgnoreCase);
            }
            if (level == 1)
            {
                return string.Equals(e.StyleId, key, StringComparison.OrdinalIgnoreCase) || texts.Any(t => string.Equals(t.Trim(), key, StringComparison.OrdinalIgnoreCase));
            }
            return texts.Any(t => t.Contains(key, StringComparison.OrdinalIgnoreCase));
        }

        static Element FindInShell(string key)
        {
            var shell = Shell.Current;
            var item = shell?.CurrentItem;
            if (item == null)
            {
                return null;
            }
            var candidates = item.Items.Where(s => s.IsVisible).Cast<BaseShellItem>()
                .Concat(item.CurrentItem?.Items.Where(c => c.IsVisible) ?? Enumerable.Empty<ShellContent>())
                .Concat(FlyoutEnabled(shell) ? FlyoutItems(shell) : Enumerable.Empty<ShellItem>());
            return candidates.FirstOrDefault(i => string.Equals(i.Title?.Trim(), key, StringComparison.OrdinalIgnoreCase));
        }

        static Action TapAction(Element e, int? listRow)
        {
            if (listRow is int row)
            {
                return () => RowTap(e, row);
            }
            for (var x = e; x != null && x is not Page; x = x.Parent)
            {
                var target = x;
                switch (target)
                {
                    case SwipeItem swipe:
                        return swipe.OnInvoked;
                    case MenuShellItem menuItem:
                        return menuItem.MenuItem.Activate;
                    case MenuItem menu:
                        return menu.Activate;
                    case ShellItem item:
                        return () => Shell.Current.CurrentItem = item;
                    case ShellSection section:
                        return () => ((ShellItem)section.Parent).CurrentItem = section;
                    case ShellContent content:
                        return () => ((ShellSection)content.Parent).CurrentItem = content;
                }
                if (Method(target, "SendClicked") is MethodInfo click)
                {
                    return () => click.Invoke(target, null);
                }
                if (target is View view && view.GestureRecognizers.OfType<TapGestureRecognizer>().ToList() is { Count: > 0 } taps)
                {
                    return () => taps.ForEach(t => t.SendTapped(view));
                }
                if (target.Parent != null && Rows(target.Parent) is { } rows && rows.FindIndex(r => r.View == target) is var index and >= 0)
                {
                    return () => RowTap(target.Parent, index);
                }
            }
            return null;
        }

        static void RowTap(Element list, int row)
        {
            if (list is ListView listView)
            {
                listView.SelectedItem = listView.ItemViews[row].BindingContext;
                return;
            }
            Method(list, "RaiseTap", typeof(int)).Invoke(list, new object[] { row });
        }

        static PropertyInfo Property(Type type, string name)
        {
            lock (Properties)
            {
                if (!Properties.TryGetValue((type, name), out var property))
                {
                    property = type.GetProperties(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(p => p.Name == name && p.GetIndexParameters().Length == 0);
                    Properties[(type, name)] = property;
                }
                return property;
            }
        }

        static object Get(object o, string name) => o == null ? null : Property(o.GetType(), name)?.GetValue(o);

        static MethodInfo Method(object o, string name, params Type[] types) => o.GetType().GetMethod(name, BindingFlags.Public | BindingFlags.Instance, types);
    }
}
