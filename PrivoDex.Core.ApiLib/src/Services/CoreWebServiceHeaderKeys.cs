/*
 * Names of custom HTTP headers; being static readonly instead of const, they cannot be used in
 * attributes or switch labels.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public static class CoreWebServiceHeaderKeys
    {
        public static readonly string LordalixUserDeviceIdHeaderKey = "X-Lordalix-User-Device-Id";

        public static readonly string LordalixLibraryIdHeaderKey = "X-Lordalix-Library-Id";

        public static readonly string LordalixUniAppIdHeaderKey = "X-Lordalix-UniApp-Id";
    }
}
