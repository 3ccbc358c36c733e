// Stand-in for the Realm .NET SDK: RealmConfiguration (where a store lives and its schema version).
using System;
using System.IO;

namespace Realms
{
    public class RealmConfiguration
    {
        public const string DefaultRealmName = "default.realm";

        private static RealmConfiguration _defaultConfiguration;

        /// <summary>Configuration used by Realm.GetInstance() without arguments. Relative paths given to
        /// new configurations are resolved in the folder of this configuration's file, so setting it
        /// to a file in another folder moves every store there.</summary>
        public static RealmConfiguration DefaultConfiguration
        {
            get => _defaultConfiguration ??= new RealmConfiguration();
            set => _defaultConfiguration = value ?? throw new ArgumentNullException(nameof(value));
        }

        public RealmConfiguration(string optionalPath = null)
        {
            DatabasePath = ResolvePath(optionalPath);
        }

        /// <summary>Full path of the store file.</summary>
        public string DatabasePath { get; }

        public ulong SchemaVersion { get; set; }

        private static string ResolvePath(string optionalPath)
        {
            if (string.IsNullOrEmpty(optionalPath)) optionalPath = DefaultRealmName;
            else if (optionalPath.EndsWith("/") || optionalPath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                optionalPath = Path.Combine(optionalPath, DefaultRealmName);

            if (Path.IsPathRooted(optionalPath)) return Path.GetFullPath(optionalPath);

            return Path.GetFullPath(Path.Combine(DefaultFolder(), optionalPath));
        }

        private static string DefaultFolder()
        {
            if (_defaultConfiguration != null) return Path.GetDirectoryName(_defaultConfiguration.DatabasePath);

            var folder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            return string.IsNullOrEmpty(folder) ? Path.GetTempPath() : folder;
        }
    }
}
