using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Android.Graphics;
using Xamarin.Essentials;

namespace PrivoDex.Controls.Droid.Utilities
{
    /// <summary>
    /// Loads the app's custom font files from the web, one per typeface style, and keeps them for
    /// SetCustomTypeFace. A file is downloaded once into the cache folder and read from there on
    /// later starts.
    /// </summary>
    public class RemoteFontLoaderUtility
    {
        static readonly Lazy<RemoteFontLoaderUtility> _current = new Lazy<RemoteFontLoaderUtility>(() => new RemoteFontLoaderUtility());
        static readonly HttpClient _httpClient = new HttpClient();

        readonly ConcurrentDictionary<TypefaceStyle, Typeface> _typefaces = new ConcurrentDictionary<TypefaceStyle, Typeface>();

        RemoteFontLoaderUtility()
        {
        }

        public static RemoteFontLoaderUtility Current => _current.Value;

        /// <summary>
        /// Makes the font at fontUri the custom font of the style ("Regular", "Bold", "Italic" or
        /// "BoldItalic"). Returns false, keeping any earlier font of the style, when the style is
        /// unknown or the file cannot be had.
        /// </summary>
        public async Task<bool> LoadRemoteFont(Uri fontUri, string typefaceStyle, CancellationToken cancellationToken)
        {
            if (fontUri == null || !TryParseStyle(typefaceStyle, out var style))
            {
                return false;
            }

            var fontFilePath = System.IO.Path.Combine(FileSystem.CacheDirectory, "fonts", System.IO.Path.GetFileName(fontUri.LocalPath));
            try
            {
                if (!File.Exists(fontFilePath))
                {
                    using var response = await _httpClient.GetAsync(fontUri, cancellationToken).ConfigureAwait(false);
                    if (!response.IsSuccessStatusCode)
                    {
                        return false;
                    }

                    // Written beside the target and moved into place, so an interrupted download
                    // never leaves a partial font file under the final name.
                    Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fontFilePath));
                    var partialFilePath = fontFilePath + ".part";
                    await File.WriteAllBytesAsync(partialFilePath, await response.Content.ReadAsByteArrayAsync(cancellationToken).ConfigureAwait(false), cancellationToken).ConfigureAwait(false);
                    File.Move(partialFilePath, fontFilePath, true);
                }

                _typefaces[style] = Typeface.CreateFromFile(fontFilePath);
                return true;
            }
            catch (Exception ex) when (ex is HttpRequestException || ex is IOException || (ex is TaskCanceledException && !cancellationToken.IsCancellationRequested))
            {
                return false;
            }
        }

        /// <summary>
        /// The custom font loaded for the style, or null.
        /// </summary>
        public Typeface GetTypeface(TypefaceStyle style)
        {
            return _typefaces.TryGetValue(style, out var typeface) ? typeface : null;
        }

        static bool TryParseStyle(string typefaceStyle, out TypefaceStyle style)
        {
            if (string.Equals(typefaceStyle, "Regular", StringComparison.OrdinalIgnoreCase))
            {
                style = TypefaceStyle.Normal;
                return true;
            }

            return Enum.TryParse(typefaceStyle, true, out style) && Enum.IsDefined(typeof(TypefaceStyle), style);
        }
    }
}
