// Stand-in for Xamarin.Essentials (platform-neutral part): WebAuthenticator. The sign-in page stays
// open (ShownPage) until the person goes through it (Continue: what its address answers, a redirect to
// the callback address, gives the result's properties) or backs out (Cancel: TaskCanceledException).
using System;
using System.Collections.Generic;
using System.Net.Http;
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
        private static (WebAuthenticatorOptions Options, TaskCompletionSource<WebAuthenticatorResult> Result) _shown;

        /// <summary>The address of the sign-in page that is open, or null.</summary>
        public static Uri ShownPage => _shown.Options?.Url;

        public static Task<WebAuthenticatorResult> AuthenticateAsync(WebAuthenticatorOptions webAuthenticatorOptions)
        {
            if (webAuthenticatorOptions?.Url == null) throw new ArgumentNullException(nameof(webAuthenticatorOptions));
            Cancel();
            _shown = (webAuthenticatorOptions, new TaskCompletionSource<WebAuthenticatorResult>(TaskCreationOptions.RunContinuationsAsynchronously));
            return _shown.Result.Task;
        }

        /// <summary>The person goes through the sign-in page; returns null when it led back to the app,
        /// else what it answered (the page stays open).</summary>
        public static string Continue()
        {
            var (options, result) = _shown;
            if (result == null) return "no sign-in page is open";
            using var http = new HttpClient(new HttpClientHandler { AllowAutoRedirect = false });
            using var response = http.GetAsync(options.Url).GetAwaiter().GetResult();
            var callback = response.Headers.Location;
            if (callback == null || !callback.IsAbsoluteUri || callback.Scheme != options.CallbackUrl.Scheme)
                return $"the sign-in page answered {(int)response.StatusCode} {response.Content.ReadAsStringAsync().GetAwaiter().GetResult()}";
            _shown = default;
            var authenticated = new WebAuthenticatorResult();
            foreach (var pair in (callback.Query.TrimStart('?') + "&" + callback.Fragment.TrimStart('#')).Split('&', StringSplitOptions.RemoveEmptyEntries))
            {
                var kv = pair.Split('=', 2);
                authenticated.Properties[Uri.UnescapeDataString(kv[0])] = kv.Length > 1 ? Uri.UnescapeDataString(kv[1]) : "";
            }
            result.TrySetResult(authenticated);
            return null;
        }

        /// <summary>The person backs out of the sign-in page; false when none is open.</summary>
        public static bool Cancel()
        {
            var result = _shown.Result;
            _shown = default;
            return result?.TrySetCanceled() ?? false;
        }
    }
}
