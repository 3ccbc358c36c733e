// Stand-in for Xamarin.Essentials (platform-neutral part): AppInfo. The phone stand-in may set the values.
namespace Xamarin.Essentials
{
    public static class AppInfo
    {
        public static string Name { get; set; } = "PrivoDex";

        public static string PackageName { get; set; } = "tv.lordalix.privodex";

        public static string VersionString { get; set; } = "1.0.0";

        public static string BuildString { get; set; } = "1";
    }
}
