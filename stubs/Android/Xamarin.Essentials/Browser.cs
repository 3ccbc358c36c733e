// Stand-in for Xamarin.Essentials (platform-neutral part): Browser. Nothing is shown; each opened
// address is recorded in OpenedUris.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum BrowserLaunchMode
    {
        SystemPreferred = 0,
        External = 1,
    }

    public enum BrowserTitleMode
    {
        Default = 0,
        Show = 1,
        Hide = 2,
    }

    public class BrowserLaunchOptions
    {
        public BrowserLaunchMode LaunchMode { get; set; }

        public BrowserTitleMode TitleMode { get; set; }

        public Color? PreferredToolbarColor { get; set; }

        public Color? PreferredControlColor { get; set; }
    }

    public static class Browser
    {
        private static readonly List<Uri> Opened = new List<Uri>();

        public static IReadOnlyList<Uri> OpenedUris
        {
            get { lock (Opened) return Opened.ToArray(); }
        }

        /// <summary>
        /// options is ignored here, while Xamarin.Essentials uses it to choose the browser and
        /// style its toolbar.
        /// </summary>
        public static Task<bool> OpenAsync(Uri uri, BrowserLaunchOptions options)
        {
            if (uri == null) throw new ArgumentNullException(nameof(uri));
            lock (Opened) Opened.Add(uri);
            return Task.FromResult(true);
        }
    }
}
