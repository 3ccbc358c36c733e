// Stand-in for Xamarin.Essentials (platform-neutral part): WebAuthenticator. No browser can be shown:
// the sign-in is answered by Handler (set by the phone stand-in or a test); without one the user is
// taken to have closed the page (TaskCanceledException).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public class WebAuthenticatorOptions
    {
        public Uri Url { get; set; }

        public Uri CallbackUrl { get; set; }

        public bool PrefersEphemeralWebBrowserSession { get; set; }
    }

    public class WebAuthenticatorResult
    {
        public WebAuthenticatorResult()
        {
        }

        /// <summary>Reads the properties from the query and fragment of the callback address.</summary>
        public WebAuthenticatorResult(Uri uri)
        {
            foreach (var part in new[] { uri.Query, uri.Fragment })
            foreach (var pair in part.TrimStart('?', '#').Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                Properties[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1].Replace('+', ' ')) : string.Empty;
            }
        }

        public WebAuthenticatorResult(IDictionary<string, string> properties)
        {
            foreach (var pair in properties) Properties[pair.Key] = pair.Value;
        }

        public DateTimeOffset Timestamp { get; set; } = DateTimeOffset.UtcNow;

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public string AccessToken => Get("access_token");

        public string RefreshToken => Get("refresh_token");

        public string IdToken => Get("id_token");

        public void Put(string key, string value) => Properties[key] = value;

        public string Get(string key) => Properties.TryGetValue(key, out var value) ? value : null;
    }

    public static class WebAuthenticator
    {
        /// <summary>Plays the user's part in the web sign-in.</summary>
        public static Func<WebAuthenticatorOptions, Task<WebAuthenticatorResult>> Handler { get; set; }

        public static Task<WebAuthenticatorResult> AuthenticateAsync(Uri url, Uri callbackUrl) =>
            AuthenticateAsync(new WebAuthenticatorOptions { Url = url, CallbackUrl = callbackUrl });

        public static Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions webAuthenticatorOptions)
        {
            if (webAuthenticatorOptions?.Url == null) throw new ArgumentNullException(nameof(webAuthenticatorOptions));
            var handler = Handler;
            return handler != null ? handler(webAuthenticatorOptions) : Task.FromCanceled<WebAuthenticatorResult>(new System.Threading.CancellationToken(true));
        }
    }
}
