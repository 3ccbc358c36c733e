/*
 * Event data carrying the URL of a web view navigation.
 */
using System;

namespace PrivoDex.Droid.Events
{
    public class WebViewNavigationEventArgs : EventArgs
    {
        public WebViewNavigationEventArgs(string url)
        {
            Url = url;
        }

        public string Url { get; }
    }
}
