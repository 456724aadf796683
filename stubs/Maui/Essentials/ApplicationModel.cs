// Stand-in for MAUI Essentials application model (Microsoft.Maui.ApplicationModel and .Communication / .DataTransfer):
// AppInfo of the running app, granted Permissions, MainThread inline, and Browser / Launcher / Email / PhoneDialer / Share
// requests written to HostLog.Requests for the host to print.
using System.Reflection;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.ApplicationModel
{
    public static class HostLog
    {
        public static List<string> Requests { get; } = new();

        internal static Task<bool> Add(string request)
        {
            lock (Requests)
            {
                Requests.Add(request);
            }
            return Task.FromResult(true);
        }
    }

    public enum AppTheme { Unspecified, Light, Dark }

    public interface IAppInfo
    {
        string Name { get; }
        string VersionString { get; }
        Version Version { get; }
        string BuildString { get; }
        AppTheme RequestedTheme { get; }
    }

    public static class AppInfo
    {
        sealed class Info : IAppInfo
        {
            static Assembly App => Microsoft.Maui.Controls.Application.Current?.GetType().Assembly ?? Assembly.GetEntryAssembly() ?? typeof(AppInfo).Assembly;

            public string Name => App.GetName().Name;
            public Version Version => App.GetName().Version ?? new Version(1, 0);
            public string VersionString => (App.GetCustomAttribute<AssemblyInformationalVersionAttribute>()?.InformationalVersion ?? Version.ToString(3)).Split('+')[0];
            public string BuildString => Version.Build.ToString();
            /// <summary>
            /// Always Light in this stub, whereas MAUI reports the theme the operating system
            /// currently requests.
            /// </summary>
            public AppTheme RequestedTheme => AppTheme.Light;
        }

        public static IAppInfo Current { get; } = new Info();
        public static string Name => Current.Name;
        public static string VersionString => Current.VersionString;
        public static Version Version => Current.Version;
        public static string BuildString => Current.BuildString;
        public static AppTheme RequestedTheme => Current.RequestedTheme;
    }

    public enum PermissionStatus { Unknown, Denied, Disabled, Granted, Restricted, Limited }

    public class PermissionException : UnauthorizedAccessException
    {
        public PermissionException(string message) : base(message)
        {
        }
    }

    public class FeatureNotSupportedException : NotSupportedException
    {
        public FeatureNotSupportedException(string message = null) : base(message)
        {
        }
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
            /// <summary>
            /// Every permission reads as Granted here without asking anyone, while MAUI checks the
            /// status and prompts through the platform.
            /// </summary>
            public virtual Task<PermissionStatus> CheckStatusAsync() => Task.FromResult(PermissionStatus.Granted);
            public virtual Task<PermissionStatus> RequestAsync() => Task.FromResult(PermissionStatus.Granted);
        }

        public class Camera : BasePermission
        {
        }

        public class Photos : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().CheckStatusAsync();

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new() => new TPermission().RequestAsync();
    }

    public static class MainThread
    {
        /// <summary>
        /// Runs the action at once on the calling thread, whatever thread that is; MAUI posts it to
        /// the UI thread when called from another thread.
        /// </summary>
        public static void BeginInvokeOnMainThread(Action action) => action();
    }

    public enum BrowserLaunchMode { SystemPreferred, External }

    public static class Browser
    {
        public static Task<bool> OpenAsync(string uri) => OpenAsync(uri, BrowserLaunchMode.SystemPreferred);

        /// <summary>
        /// Nothing is opened here and launchMode is ignored: the URI is only logged and the result
        /// is always true, whereas MAUI opens a browser.
        /// </summary>
        public static Task<bool> OpenAsync(string uri, BrowserLaunchMode launchMode) => HostLog.Add($"Browser: {uri}");
    }

    public class OpenFileRequest
    {
        public OpenFileRequest(string title, FileBase file)
        {
            Title = title;
            File = file;
        }

        public string Title { get; set; }
        public FileBase File { get; set; }
    }

    public interface ILauncher
    {
        Task<bool> OpenAsync(string uri);
        Task<bool> OpenAsync(OpenFileRequest request);
    }

    public static class Launcher
    {
        sealed class HostLauncher : ILauncher
        {
            public Task<bool> OpenAsync(string uri) => HostLog.Add($"Launcher: {uri}");

            public Task<bool> OpenAsync(OpenFileRequest request) => HostLog.Add($"Launcher: file {request.File?.FullPath}");
        }

        public static ILauncher Default { get; } = new HostLauncher();

        public static Task<bool> OpenAsync(string uri) => Default.OpenAsync(uri);

        public static Task<bool> OpenAsync(OpenFileRequest request) => Default.OpenAsync(request);
    }
}

namespace Microsoft.Maui.ApplicationModel.Communication
{
    public enum EmailBodyFormat { PlainText, Html }

    public class EmailMessage
    {
        public string Subject { get; set; }
        public string Body { get; set; }
        public EmailBodyFormat BodyFormat { get; set; }
        public List<string> To { get; set; } = new();
        public List<string> Cc { get; set; } = new();
        public List<string> Bcc { get; set; } = new();
    }

    public interface IEmail
    {
        bool IsComposeSupported { get; }
        Task ComposeAsync(EmailMessage message);
    }

    public static class Email
    {
        sealed class HostEmail : IEmail
        {
            public bool IsComposeSupported => ComposeSupported;

            public Task ComposeAsync(EmailMessage message) => HostLog.Add($"Email: to {string.Join(",", message.To ?? new())}; subject {message.Subject}; body {message.Body}");
        }

        public static bool ComposeSupported { get; set; } = true;

        public static IEmail Default { get; } = new HostEmail();

        public static Task ComposeAsync(EmailMessage message) => Default.ComposeAsync(message);
    }

    public interface IPhoneDialer
    {
        bool IsSupported { get; }
        void Open(string number);
    }

    public static class PhoneDialer
    {
        sealed class HostDialer : IPhoneDialer
        {
            public bool IsSupported => true;

            public void Open(string number) => HostLog.Add($"PhoneDialer: {number}");
        }

        public static IPhoneDialer Default { get; } = new HostDialer();

        public static void Open(string number) => Default.Open(number);
    }
}

namespace Microsoft.Maui.ApplicationModel.DataTransfer
{
    public class ShareTextRequest
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string Uri { get; set; }
    }

    public static class Share
    {
        public static Task RequestAsync(string text) => RequestAsync(new ShareTextRequest { Text = text });

        public static Task RequestAsync(ShareTextRequest request) => HostLog.Add($"Share: {request.Title} {request.Text} {request.Uri}".Trim());
    }
}

// The two namespaces below only need to exist: MAUI's implicit global usings name them.
namespace Microsoft.Maui.Authentication
{
    public class WebAuthenticatorResult
    {
        public Dictionary<string, string> Properties { get; } = new();
    }
}

namespace Microsoft.Maui.Accessibility
{
    public static class SemanticScreenReader
    {
        /// <summary>
        /// The body is empty, so nothing is announced here, while MAUI passes the text to the
        /// platform's screen reader.
        /// </summary>
        public static void Announce(string text)
        {
        }
    }
}
