/*
 * Adapts a .NET EventHandler to Android's View.IOnClickListener. Each click invokes the handler
 * with the clicked view as sender.
 */
using Android.Runtime;
using Android.Views;
using Java.Lang;
using System;

namespace PrivoDex.Droid.Controls
{
    public class ViewOnClickListener : Java.Lang.Object, View.IOnClickListener
    {
        EventHandler _handler;
        private bool _disposed;

        public ViewOnClickListener(EventHandler handler)
        {
            _handler = handler;
        }

        protected ViewOnClickListener(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public void OnClick(View v)
        {
            _handler(v, EventArgs.Empty);
        }

        /// <summary>
        /// The _disposed flag makes repeated calls do nothing. The handler reference is dropped
        /// only on explicit disposal, not on the finalizer path.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                _handler = null;
            }

            base.Dispose(disposing);
        }
    }
}
