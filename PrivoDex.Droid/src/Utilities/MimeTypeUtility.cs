/*
 * Finds a file's MIME type from its extension using Android's MimeTypeMap, and returns null when
 * no extension can be found.
 */
using System.Linq;
using Android.Net;
using Android.Webkit;

namespace PrivoDex.Droid.Utilities
{
    public static class MimeTypeUtility
    {
        public static string GetMimeType(string path)
        {
            // The path is URI-encoded and lower-cased first, so "Photo.JPG" is looked up as "jpg".
            var extension = GetExtension(Uri.Encode(path).ToLowerInvariant());

            if (string.IsNullOrEmpty(extension) is false)
                return MimeTypeMap.Singleton.GetMimeTypeFromExtension(extension);

            return null;
        }

        private static string GetExtension(string path)
        {
            if (string.IsNullOrEmpty(path))
                return null;

            var extension = MimeTypeMap.GetFileExtensionFromUrl(path);

            if (string.IsNullOrEmpty(extension))
                extension = path.Contains(".") ? path.Split('.').LastOrDefault() : null;

            return extension;
        }
    }
}
