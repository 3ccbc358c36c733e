// Stand-in for Xamarin.Essentials (platform-neutral part): WebAuthenticator. No browser can be shown:
// the user is taken to have closed the page (TaskCanceledException).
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

        public DateTimeOffset Timestamp { get; set; } = DateTimeOffset.UtcNow;

        public Dictionary<string, string> Properties { get; } = new Dictionary<string, string>();

        public string AccessToken => Get("access_token");

        public string RefreshToken => Get("refresh_token");

        public string IdToken => Get("id_token");

        public string Get(string key) => Properties.TryGetValue(key, out var value) ? value : null;
    }

    public static class WebAuthenticator
    {
        public static Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions webAuthenticatorOptions)
        {
            if (webAuthenticatorOptions?.Url == null) throw new ArgumentNullException(nameof(webAuthenticatorOptions));
            return Task.FromCanceled<WebAuthenticatorResult>(new System.Threading.CancellationToken(true));
        }
    }
}
