/*
 * Registers a non-exported FileProvider whose authority is the package name plus ".fileprovider".
 * It grants per-URI permissions and shares the paths listed in privodex_fileprovider_paths.
 */
using Android.App;
using Android.Content;

using AndroidX.Core.Content;

namespace PrivoDex.Droid.ContentProviders
{
    [ContentProvider(new[] { "@PACKAGE_NAME@.fileprovider" },
        Exported = false, 
        GrantUriPermissions = true)]
    [MetaData("android.support.FILE_PROVIDER_PATHS", Resource = "@xml/privodex_fileprovider_paths")]
    public class FileContentProvider : FileProvider
    {
    }
}
