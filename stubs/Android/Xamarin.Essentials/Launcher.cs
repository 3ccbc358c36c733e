// Stand-in for Xamarin.Essentials (platform-neutral part): Launcher. An address can be opened when its
// scheme is in OpenableSchemes; opened addresses are recorded in OpenedUris.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public static class Launcher
    {
        private static readonly List<Uri> Opened = new List<Uri>();

        /// <summary>Schemes some app on the phone would handle.</summary>
        public static ISet<string> OpenableSchemes { get; } =
            new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "http", "https", "mailto", "tel", "sms", "geo", "market" };

        public static IReadOnlyList<Uri> OpenedUris
        {
            get { lock (Opened) return Opened.ToArray(); }
        }

        public static Task<bool> CanOpenAsync(string uri) => CanOpenAsync(new Uri(uri));

        public static Task<bool> CanOpenAsync(Uri uri)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            return Task.FromResult(uri.IsAbsoluteUri && OpenableSchemes.Contains(uri.Scheme));
        }

        public static Task<bool> TryOpenAsync(string uri) => TryOpenAsync(new Uri(uri));

        public static async Task<bool> TryOpenAsync(Uri uri)
        {
            if (!await CanOpenAsync(uri)) return false;
            lock (Opened) Opened.Add(uri);
            return true;
        }
    }
}
