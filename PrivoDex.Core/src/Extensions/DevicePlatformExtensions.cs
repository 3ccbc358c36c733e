/*
 * Maps the Xamarin.Essentials platform to the two platform enums of the registration data. Only
 * Android and iOS get values of their own.
 */
using PrivoDex.Core.Models.DataTransferObjects;
using Xamarin.Essentials;

namespace PrivoDex.Core.Shared.Extensions
{
    public static class DevicePlatformExtensions
    {
        // The operating system and client platform sent with the app device registration.
        public static OperatingSystemType ToOperatingSystemType(this DevicePlatform platform)
        {
            if (platform == DevicePlatform.Android) return OperatingSystemType.Android;
            if (platform == DevicePlatform.iOS) return OperatingSystemType.iOS;
            // Any other platform, such as UWP or tvOS, gives Unknown.
            return OperatingSystemType.Unknown;
        }

        public static ClientPlatformType ToClientPlatformType(this DevicePlatform platform)
        {
            if (platform == DevicePlatform.Android) return ClientPlatformType.Android;
            if (platform == DevicePlatform.iOS) return ClientPlatformType.iOS;
            // Uses the same mapping as above, into the client platform enum.
            return ClientPlatformType.Unknown;
        }
    }
}
