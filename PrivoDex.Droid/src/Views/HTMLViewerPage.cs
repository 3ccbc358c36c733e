/*
 * Shows a web page from the view model's Url inside a form-style page sheet, with a spinner while
 * pages load. OnViewCreated subscribes to the host sheet's DismissEvent. It also gives the WebView
 * a nested client that shows the spinner when a page starts and hides it when the page finishes.
 * Both a sheet dismissal and the back button run the view model's CloseCommand. The back-button
 * path and Dispose each remove the dismiss handler first.
 */
namespace PrivoDex.Droid.Views
{
    using Android.Graphics;
    using Android.OS;
    using Android.Runtime;
    using Android.Views;
    using Android.Webkit;
    using Android.Widget;
    using PrivoDex.Controls.Droid.Controls;
    using PrivoDex.Controls.Droid.Framework.Attributes;
    using PrivoDex.Core.ViewModels;
    using PrivoDex.Core.ApiLib.Models.ValueObjects;
    using PrivoDex.Droid.Controls;
    using MvvmCross.ViewModels;

/// <summary>
/// HTML Viewer Page view.
/// </summary>
    [PageSheetFragmentPresentation(PageSheetBehaviour.Form, 
                                   "closebutton")]
    public class HTMLViewerPage : ContentFragment<HTMLViewerViewModel>
    {
        /// <summary>
        /// Guards Dispose so a second call returns at once.
        /// </summary>
        private bool _disposed;

        /// <summary>
        /// This is null when the navigation fragment is not a NavigationPageSheetFragment.
        /// OnViewCreated, OnBackPressed and Dispose use it without a check, so the page expects to
        /// be hosted in a page sheet.
        /// </summary>
        private NavigationPageSheetFragment PageSheetFragment
            => NavigationFragment as NavigationPageSheetFragment;

        /// <summary>
        /// Initializes a new instance of the <see cref="HTMLViewerPage"/> class.
        /// </summary>
        public HTMLViewerPage() : base(Resource.Layout.HTMLViewerPage) { }

        /// <summary>
        /// Initializes a new instance of the <see cref="HTMLViewerPage"/> class.
        /// </summary>
        /// <param name="javaReference">Java native reference.</param>
        /// <param name="transfer">Java handle ownership.</param>
        protected HTMLViewerPage(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        // Subclasses additional members.
        private class HTMLViewerWebViewClient : WebViewClient
        {
            /// <summary>
            /// Held so the load callbacks can toggle it, and released in Dispose.
            /// </summary>
            private ProgressBar _spinner;
            private bool _disposed;

            public HTMLViewerWebViewClient(ProgressBar spinner)
            {
                _spinner = spinner;
            }

            public override void OnPageStarted(WebView view, string url, Bitmap favicon)
            {
                base.OnPageStarted(view, url, favicon);

                // Every page start shows the spinner. Following a link inside the view shows it
                // again until that page finishes.
                _spinner.Visibility = ViewStates.Visible;
            }

            public override void OnPageFinished(WebView view, string url)
            {
                base.OnPageFinished(view, url);

                _spinner.Visibility = ViewStates.Gone;
            }
            
            // Inherits the .ctor from WebViewClient.
            protected HTMLViewerWebViewClient(System.IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

            protected override void Dispose(bool disposing)
            {
                if (_disposed)
                {
                    return;
                }

                _disposed = true;

                if (disposing)
                {
                    // Disposes the spinner reference the client was given and clears the field.
                    _spinner?.Dispose();
                    _spinner = null;
                }

                base.Dispose(disposing);
            }
        }

        /// <inheritdoc/>
        public override void OnViewCreated(Android.Views.View view, Bundle savedInstanceState)
        {
            base.OnViewCreated(view, savedInstanceState);

            // Removing the handler before adding it keeps a single subscription when OnViewCreated
            // runs again on the same page instance.
            PageSheetFragment.DismissEvent -= PageSheetFragment_DismissEvent;
            PageSheetFragment.DismissEvent += PageSheetFragment_DismissEvent;

            ProgressBar spinner = FindViewById<ProgressBar>(Resource.Id.Spinner);

            WebView webView = FindViewById<WebView>(Resource.Id.WebView);
            webView.SetWebViewClient(new HTMLViewerWebViewClient(spinner));
            // JavaScript is enabled before LoadUrl, so the first page already runs with it.
            webView.Settings.JavaScriptEnabled = true;
            webView.LoadUrl(ViewModel.Url);
        }

        /// <inheritdoc/>
        public override bool OnBackPressed()
        {
            // Unsubscribing first means a DismissEvent raised while CloseCommand closes the sheet
            // does not run CloseCommand a second time. Returning true reports the back press as
            // handled here.
            PageSheetFragment.DismissEvent -= PageSheetFragment_DismissEvent;
            ViewModel.CloseCommand.Execute(null);

            return true;
        }

        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                // Detaches the dismiss handler so that a later DismissEvent no longer reaches this
                // disposed page.
                PageSheetFragment.DismissEvent -= PageSheetFragment_DismissEvent;
            }

            base.Dispose(disposing);
        }

        // Event handling.
        private void PageSheetFragment_DismissEvent(object sender, System.EventArgs e)
        {
            // A sheet dismissal is treated the same as closing: it runs CloseCommand with no
            // parameter.
            ViewModel.CloseCommand.Execute(null);
        }
    }
}
