// Stand-in for Xamarin.Essentials (platform-neutral part): DeviceInfo, DevicePlatform, DeviceIdiom,
// DeviceType, DeviceDisplay. Values describe an Android phone; the phone stand-in may change them.
using System;

namespace Xamarin.Essentials
{
    public readonly struct DevicePlatform : IEquatable<DevicePlatform>
    {
        private readonly string _name;

        private DevicePlatform(string name)
        {
            _name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public static DevicePlatform Android { get; } = new DevicePlatform("Android");
        public static DevicePlatform iOS { get; } = new DevicePlatform("iOS");
        public static DevicePlatform macOS { get; } = new DevicePlatform("macOS");
        public static DevicePlatform tvOS { get; } = new DevicePlatform("tvOS");
        public static DevicePlatform watchOS { get; } = new DevicePlatform("watchOS");
        public static DevicePlatform UWP { get; } = new DevicePlatform("UWP");
        public static DevicePlatform Tizen { get; } = new DevicePlatform("Tizen");
        public static DevicePlatform Unknown { get; } = new DevicePlatform("Unknown");

        public bool Equals(DevicePlatform other) => string.Equals(_name, other._name);

        public override bool Equals(object obj) => obj is DevicePlatform other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;

        public static bool operator ==(DevicePlatform left, DevicePlatform right) => left.Equals(right);

        public static bool operator !=(DevicePlatform left, DevicePlatform right) => !left.Equals(right);
    }

    public readonly struct DeviceIdiom : IEquatable<DeviceIdiom>
    {
        private readonly string _name;

        private DeviceIdiom(string name)
        {
            _name = name ?? throw new ArgumentNullException(nameof(name));
        }

        public static DeviceIdiom Phone { get; } = new DeviceIdiom("Phone");
        public static DeviceIdiom Tablet { get; } = new DeviceIdiom("Tablet");
        public static DeviceIdiom Desktop { get; } = new DeviceIdiom("Desktop");
        public static DeviceIdiom TV { get; } = new DeviceIdiom("TV");
        public static DeviceIdiom Watch { get; } = new DeviceIdiom("Watch");
        public static DeviceIdiom Unknown { get; } = new DeviceIdiom("Unknown");

        public bool Equals(DeviceIdiom other) => string.Equals(_name, other._name);

        public override bool Equals(object obj) => obj is DeviceIdiom other && Equals(other);

        public override int GetHashCode() => _name?.GetHashCode() ?? 0;

        public override string ToString() => _name ?? string.Empty;

        public static bool operator ==(DeviceIdiom left, DeviceIdiom right) => left.Equals(right);

        public static bool operator !=(DeviceIdiom left, DeviceIdiom right) => !left.Equals(right);
    }

    public enum DeviceType
    {
        Unknown = 0,
        Physical = 1,
        Virtual = 2,
    }

    public static class DeviceInfo
    {
        /// <summary>
        /// These are fixed values with setters here; Xamarin.Essentials reads them from the device
        /// and gives them no setters.
        /// </summary>
        public static DevicePlatform Platform { get; set; } = DevicePlatform.Android;

        public static DeviceIdiom Idiom { get; set; } = DeviceIdiom.Phone;

        public static DeviceType DeviceType { get; set; } = DeviceType.Physical;

        public static string Name { get; set; } = "Pixel 5";

        public static string VersionString { get; set; } = "11";

        public static Version Version => Version.TryParse(VersionString.Contains('.') ? VersionString : VersionString + ".0", out var v) ? v : new Version(0, 0);
    }

    public enum DisplayOrientation
    {
        Unknown = 0,
        Portrait = 1,
        Landscape = 2,
    }

    public readonly struct DisplayInfo
    {
        public DisplayInfo(double width, double height, double density, DisplayOrientation orientation)
        {
            Width = width;
            Height = height;
            Density = density;
            Orientation = orientation;
        }

        /// <summary>Width in physical pixels.</summary>
        public double Width { get; }

        /// <summary>Height in physical pixels.</summary>
        public double Height { get; }

        /// <summary>Pixels per density-independent pixel.</summary>
        public double Density { get; }

        public DisplayOrientation Orientation { get; }
    }

    public static class DeviceDisplay
    {
        /// <summary>
        /// Fixed and settable here, and setting it raises no event; Xamarin.Essentials reads it
        /// from the screen and reports changes through MainDisplayInfoChanged.
        /// </summary>
        public static DisplayInfo MainDisplayInfo { get; set; } = new DisplayInfo(1080, 2340, 2.75, DisplayOrientation.Portrait);
    }
}
