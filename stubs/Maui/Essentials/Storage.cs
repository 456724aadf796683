// Stand-in for MAUI Essentials storage (Microsoft.Maui.Storage): FileSystem folders, Preferences and SecureStorage kept
// as JSON files under FileSystem.AppDataDirectory ($MAUI_APPDATA or ~/.local/share/PipelineMauiApp), files and FileResult.
using System.Globalization;
using System.Text.Json;
using Microsoft.Maui.Controls.Internals;

namespace Microsoft.Maui.Storage
{
    public static class FileSystem
    {
        public static string AppDataDirectory => Folder(Environment.GetEnvironmentVariable("MAUI_APPDATA") is { Length: > 0 } dir
            ? dir
            : Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "PipelineMauiApp"));

        public static string CacheDirectory => Folder(Path.Combine(AppDataDirectory, "cache"));

        static string Folder(string path)
        {
            Directory.CreateDirectory(path);
            return path;
        }
    }

    internal sealed class JsonStore
    {
        readonly string _name;

        public JsonStore(string name)
        {
            _name = name;
        }

        string FilePath => Path.Combine(FileSystem.AppDataDirectory, _name);

        public string Get(string key)
        {
            lock (this)
            {
                return Load().TryGetValue(key, out var value) ? value : null;
            }
        }

        public void Update(Action<Dictionary<string, string>> change)
        {
            lock (this)
            {
                var values = Load();
                change(values);
                File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
            }
        }

        Dictionary<string, string> Load() => File.Exists(FilePath) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath)) : new Dictionary<string, string>();
    }

    public interface IPreferences
    {
        bool ContainsKey(string key, string sharedName = null);
        void Remove(string key, string sharedName = null);
        void Clear(string sharedName = null);
        void Set<T>(string key, T value, string sharedName = null);
        T Get<T>(string key, T defaultValue, string sharedName = null);
    }

    public static class Preferences
    {
        sealed class Store : IPreferences
        {
            /// <summary>
            /// Kept in a JSON file under AppDataDirectory instead of the platform preference store
            /// that MAUI uses.
            /// </summary>
            readonly JsonStore _store = new("preferences.json");

            public bool ContainsKey(string key, string sharedName = null) => _store.Get(Key(key, sharedName)) != null;
            public void Remove(string key, string sharedName = null) => _store.Update(v => v.Remove(Key(key, sharedName)));
            /// <summary>
            /// Clear ignores sharedName and empties the whole file, every shared name included; in
            /// MAUI it clears only the given shared container.
            /// </summary>
            public void Clear(string sharedName = null) => _store.Update(v => v.Clear());

            public void Set<T>(string key, T value, string sharedName = null)
            {
                var text = value is DateTime date ? date.ToString("o", CultureInfo.InvariantCulture) : Convert.ToString(value, CultureInfo.InvariantCulture);
                _store.Update(v => v[Key(key, sharedName)] = text);
            }

            public T Get<T>(string key, T defaultValue, string sharedName = null)
            {
                var text = _store.Get(Key(key, sharedName));
                return text != null && TypeConversion.TryConvert(text, typeof(T), out var value) ? (T)value : defaultValue;
            }

            static string Key(string key, string sharedName) => sharedName == null ? key : sharedName + "/" + key;
        }

        public static IPreferences Default { get; } = new Store();

        public static bool ContainsKey(string key) => Default.ContainsKey(key);
        public static void Remove(string key) => Default.Remove(key);
        public static void Clear() => Default.Clear();
        public static string Get(string key, string defaultValue) => Default.Get(key, defaultValue);
        public static void Set(string key, string value) => Default.Set(key, value);
    }

    public interface ISecureStorage
    {
        Task<string> GetAsync(string key);
        Task SetAsync(string key, string value);
        bool Remove(string key);
        void RemoveAll();
    }

    public static class SecureStorage
    {
        sealed class Store : ISecureStorage
        {
            /// <summary>
            /// Values sit as plain JSON in the app data folder with no encryption, unlike MAUI,
            /// which keeps them in the platform's secure store.
            /// </summary>
            readonly JsonStore _store = new("securestorage.json");

            public Task<string> GetAsync(string key) => Task.FromResult(_store.Get(key));

            public Task SetAsync(string key, string value)
            {
                _store.Update(v => v[key] = value ?? throw new ArgumentNullException(nameof(value)));
                return Task.CompletedTask;
            }

            public bool Remove(string key)
            {
                var removed = false;
                _store.Update(v => removed = v.Remove(key));
                return removed;
            }

            public void RemoveAll() => _store.Update(v => v.Clear());
        }

        public static ISecureStorage Default { get; } = new Store();

        public static Task<string> GetAsync(string key) => Default.GetAsync(key);
        public static Task SetAsync(string key, string value) => Default.SetAsync(key, value);
        public static bool Remove(string key) => Default.Remove(key);
        public static void RemoveAll() => Default.RemoveAll();
    }

    public class FileBase
    {
        public FileBase(string fullPath)
        {
            FullPath = fullPath;
            FileName = Path.GetFileName(fullPath);
        }

        public string FullPath { get; }
        public string FileName { get; set; }

        public string ContentType => Path.GetExtension(FullPath).ToLowerInvariant() switch
        {
            ".jpg" or ".jpeg" => "image/jpeg",
            ".png" => "image/png",
            ".pdf" => "application/pdf",
            ".txt" => "text/plain",
            _ => "application/octet-stream"
        };

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public class FileResult : FileBase
    {
        public FileResult(string fullPath) : base(fullPath)
        {
        }
    }
}
