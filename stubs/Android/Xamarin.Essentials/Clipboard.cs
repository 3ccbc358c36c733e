// Stand-in for Xamarin.Essentials (platform-neutral part): Clipboard, kept in memory.
using System;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Keeps text in memory, not the system clipboard.
    /// </summary>
    public static class Clipboard
    {
        private static string _text;

        public static event EventHandler<EventArgs> ClipboardContentChanged;

        public static Task SetTextAsync(string text)
        {
            _text = text;
            ClipboardContentChanged?.Invoke(null, EventArgs.Empty);
            return Task.CompletedTask;
        }
    }
}
