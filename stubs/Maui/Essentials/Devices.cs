// Stand-in for MAUI Essentials devices, sensors, media and networking (Microsoft.Maui.Devices, .Devices.Sensors, .Media,
// .Networking): DeviceInfo describes this machine; Geolocation and MediaPicker answer what the host set in their statics.
using System.Collections.Concurrent;
using System.Runtime.InteropServices;
using Microsoft.Maui.Storage;

namespace Microsoft.Maui.Devices
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        readonly string _name;

        DevicePlatform(string name)
        {
            _name = name;
        }

        public static DevicePlatform Android { get; } = new("Android");
        public static DevicePlatform iOS { get; } = new("iOS");
        public static DevicePlatform Create(string devicePlatform) => new(devicePlatform);
        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name, StringComparison.OrdinalIgnoreCase);
        public override bool Equals(object obj) => obj is DevicePlatform p && Equals(p);
        public override int GetHashCode() => _name?.ToLowerInvariant().GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";
        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);
        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        readonly string _name;

        DeviceIdiom(string name)
        {
            _name = name;
        }

        public static DeviceIdiom Phone { get; } = new("Phone");
        public static DeviceIdiom Tablet { get; } = new("Tablet");
        public static DeviceIdiom Desktop { get; } = new("Desktop");
        public bool Equals(DeviceIdiom other) => string.Equals(_name, other._name, StringComparison.OrdinalIgnoreCase);
        public override bool Equals(object obj) => obj is DeviceIdiom i && Equals(i);
        public override int GetHashCode() => _name?.ToLowerInvariant().GetHashCode() ?? 0;
        public override string ToString() => _name ?? "";
        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);
        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public enum DeviceType { Unknown, Physical, Virtual }

    public interface IDeviceInfo
    {
        string Model { get; }
        string Manufacturer { get; }
        string Name { get; }
        string VersionString { get; }
        Version Version { get; }
        DevicePlatform Platform { get; }
        DeviceIdiom Idiom { get; }
        DeviceType DeviceType { get; }
    }

    public static class DeviceInfo
    {
        sealed class Machine : IDeviceInfo
        {
            public string Model => Read("/sys/devices/virtual/dmi/id/product_name") ?? RuntimeInformation.OSArchitecture + " PC";
            public string Manufacturer => Read("/sys/devices/virtual/dmi/id/sys_vendor") ?? "Unknown";
            public string Name => Environment.MachineName;
            public string VersionString => Environment.OSVersion.Version.ToString();
            public Version Version => Environment.OSVersion.Version;
            public DevicePlatform Platform => DevicePlatform.Create(OperatingSystem.IsLinux() ? "Linux" : Environment.OSVersion.Platform.ToString());
            /// <summary>
            /// Idiom and DeviceType are fixed as Desktop and Physical here, where MAUI reports the
            /// real form factor and whether the device is an emulator.
            /// </summary>
            public DeviceIdiom Idiom => DeviceIdiom.Desktop;
            public DeviceType DeviceType => DeviceType.Physical;

            static string Read(string path) => File.Exists(path) ? File.ReadAllText(path).Trim() : null;
        }

        public static IDeviceInfo Current { get; } = new Machine();
        public static string Model => Current.Model;
        public static string Manufacturer => Current.Manufacturer;
        public static string Name => Current.Name;
        public static string VersionString => Current.VersionString;
        public static Version Version => Current.Version;
        public static DevicePlatform Platform => Current.Platform;
        public static DeviceIdiom Idiom => Current.Idiom;
        public static DeviceType DeviceType => Current.DeviceType;
    }
}

namespace Microsoft.Maui.Devices.Sensors
{
    public enum GeolocationAccuracy { Default, Lowest, Low, Medium, High, Best }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout = default)
        {
            DesiredAccuracy = accuracy;
            Timeout = timeout;
        }

        public GeolocationAccuracy DesiredAccuracy { get; set; }
        public TimeSpan Timeout { get; set; }
    }

    public class Location
    {
        public Location()
        {
        }

        public Location(double latitude, double longitude)
        {
            Latitude = latitude;
            Longitude = longitude;
        }

        public double Latitude { get; set; }
        public double Longitude { get; set; }
        public double? Accuracy { get; set; }
        public override string ToString() => $"Latitude: {Latitude}, Longitude: {Longitude}";
    }

    public static class Geolocation
    {
        public static Location HostLocation { get; set; }

        /// <summary>
        /// Every overload just returns HostLocation, which stays null until the host sets it; the
        /// request, timeout and token are ignored, unlike MAUI, which queries location services.
        /// </summary>
        public static Task<Location> GetLastKnownLocationAsync() => Task.FromResult(HostLocation);

        public static Task<Location> GetLocationAsync() => Task.FromResult(HostLocation);

        public static Task<Location> GetLocationAsync(GeolocationRequest request) => Task.FromResult(HostLocation);

        public static Task<Location> GetLocationAsync(GeolocationRequest request, CancellationToken cancelToken) => Task.FromResult(HostLocation);
    }
}

namespace Microsoft.Maui.Media
{
    public class MediaPickerOptions
    {
        public string Title { get; set; }
    }

    public static class MediaPicker
    {
        public static ConcurrentQueue<string> QueuedPhotos { get; } = new();

        public static Task<FileResult> CapturePhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());

        public static Task<FileResult> PickPhotoAsync(MediaPickerOptions options = null) => Task.FromResult(Next());

        /// <summary>
        /// Both pickers ignore options and show no UI: they dequeue the next queued path, or give
        /// null on an empty queue, where MAUI lets the user take or choose a photo.
        /// </summary>
        static FileResult Next() => QueuedPhotos.TryDequeue(out var path) ? new FileResult(path) : null;
    }
}

namespace Microsoft.Maui.Networking
{
    public enum NetworkAccess { Unknown, None, Local, ConstrainedInternet, Internet }

    public interface IConnectivity
    {
        NetworkAccess NetworkAccess { get; }
    }

    public static class Connectivity
    {
        sealed class HostConnectivity : IConnectivity
        {
            public NetworkAccess NetworkAccess => Access;
        }

        /// <summary>
        /// Connectivity reads this settable value, Internet unless the host changes it, instead of
        /// the device's actual network state as in MAUI.
        /// </summary>
        public static NetworkAccess Access { get; set; } = NetworkAccess.Internet;

        public static IConnectivity Current { get; } = new HostConnectivity();

        public static NetworkAccess NetworkAccess => Current.NetworkAccess;
    }
}
