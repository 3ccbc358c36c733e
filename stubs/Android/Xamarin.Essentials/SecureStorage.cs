// Stand-in for Xamarin.Essentials (platform-neutral part): SecureStorage, kept in a JSON file under
// FileSystem.AppDataDirectory (not encrypted: there is no device keystore here).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Every call reads the whole JSON file and writes it back, where Xamarin.Essentials uses the
    /// Android keystore and shared preferences; there is also no RemoveAll here.
    /// </summary>
    public static class SecureStorage
    {
        private static readonly object Sync = new object();

        private static string FilePath => Path.Combine(FileSystem.AppDataDirectory, "securestorage.json");

        public static Task<string> GetAsync(string key)
        {
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentNullException(nameof(key));
            lock (Sync) return Task.FromResult(Load().TryGetValue(key, out var value) ? value : null);
        }

        public static Task SetAsync(string key, string value)
        {
            if (string.IsNullOrWhiteSpace(key)) throw new ArgumentNullException(nameof(key));
            if (value == null) throw new ArgumentNullException(nameof(value));
            lock (Sync)
            {
                var values = Load();
                values[key] = value;
                Save(values);
            }

            return Task.CompletedTask;
        }

        public static bool Remove(string key)
        {
            lock (Sync)
            {
                var values = Load();
                if (!values.Remove(key)) return false;
                Save(values);
                return true;
            }
        }

        private static Dictionary<string, string> Load()
        {
            var path = FilePath;
            if (!File.Exists(path)) return new Dictionary<string, string>();
            try
            {
                return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
            }
            catch (JsonException)
            {
                // As on the device when the key store is lost: the values are gone.
                return new Dictionary<string, string>();
            }
        }

        private static void Save(Dictionary<string, string> values)
        {
            var path = FilePath;
            File.WriteAllText(path + ".tmp", JsonSerializer.Serialize(values));
            File.Move(path + ".tmp", path, true);
        }
    }
}
