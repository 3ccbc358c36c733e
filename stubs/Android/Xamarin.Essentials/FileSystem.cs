// Stand-in for Xamarin.Essentials (platform-neutral part): FileSystem. The app's folders are real
// folders under Root (default: <LocalApplicationData>/<AppInfo.PackageName>), created on first use.
using System;
using System.IO;

namespace Xamarin.Essentials
{
    public static class FileSystem
    {
        private static string _root;

        /// <summary>Folder holding the app's "cache" and "files" folders; settable by the phone stand-in
        /// and tests.</summary>
        public static string Root
        {
            get
            {
                if (_root != null) return _root;
                var data = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return Path.Combine(string.IsNullOrEmpty(data) ? Path.GetTempPath() : data, AppInfo.PackageName);
            }
            set => _root = value;
        }

        public static string CacheDirectory => Directory.CreateDirectory(Path.Combine(Root, "cache")).FullName;

        public static string AppDataDirectory => Directory.CreateDirectory(Path.Combine(Root, "files")).FullName;
    }
}
