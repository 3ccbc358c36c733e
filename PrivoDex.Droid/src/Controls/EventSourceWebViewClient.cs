/*
 * Raises Navigated with the URL each time the web view starts loading a page, before the base
 * handling runs.
 */
using System.Linq;
using Android.Graphics;
using Android.Webkit;
using PrivoDex.Droid.Events;

namespace PrivoDex.Droid.Controls;

public class EventSourceWebViewClient : WebViewClient
{
    public event System.EventHandler<WebViewNavigationEventArgs> Navigated
    {
        add
        {
            // A handler is added only when it is not already subscribed, so the same delegate
            // never fires twice for one navigation.
            if (_navigated == null || !_navigated.GetInvocationList().Contains(value))
            {
                _navigated += value;
            }
        }
        remove => _navigated -= value;
    }

    private System.EventHandler<WebViewNavigationEventArgs> _navigated;

    public override void OnPageStarted(WebView view, string url, Bitmap favicon)
    {
        _navigated?.Invoke(this, new WebViewNavigationEventArgs(url));
        base.OnPageStarted(view, url, favicon);
    }
}
