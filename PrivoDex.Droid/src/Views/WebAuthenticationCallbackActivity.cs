/*
 * Receives the browser redirect for Xamarin.Essentials web authentication through a view intent
 * filter on a custom scheme; NoHistory keeps it off the activity stack once it finishes.
 */
using Android.App;
using Android.Content.PM;

namespace PrivoDex.Droid.Views {
    [Activity(
        NoHistory = true,
        LaunchMode = LaunchMode.SingleTop,
        Exported = true
    )]
    [IntentFilter(new[] { Android.Content.Intent.ActionView },
        Categories = new[] { Android.Content.Intent.CategoryDefault, Android.Content.Intent.CategoryBrowsable },
        DataScheme = "fb000000000000000")]
    public class WebAuthenticationCallbackActivity : Xamarin.Essentials.WebAuthenticatorCallbackActivity {
        public WebAuthenticationCallbackActivity() {
        }
    }
}
