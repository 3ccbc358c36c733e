/*
 * Shows an untitled busy dialog that the user cannot dismiss and whose text can change while it is
 * visible. The message lives in a field set by the constructor and the Message setter. The text
 * view exists only from OnCreateView until disposal, so UpdateDialogMessage copies the field into
 * it only when the view is present and the instance is not disposed. OnCreateView leaves the text
 * empty and OnResume fills it, so a message set before the view exists still appears once the
 * dialog resumes.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using PrivoDex.Core.ApiLib;

namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// A DialogFragment to show a busy alert with a message and big animation spinner
    /// </summary>
    public class BusyAlertDialog : BaseDialogFragment
    {
        public BusyAlertDialog(string message)
        {
            _message = message;
        }

        /// <summary>
        /// Set/Get the message inside the dialog. Changing the message during runtime works.
        /// </summary>
        /// <value>The message.</value>
        public string Message
        {
            get => _message;
            set
            {
                // Equal strings return early, so setting the same text again does not touch the
                // view.
                if (_message == value)
                    return;

                _message = value;

                UpdateDialogMessage();
            }
        }

        #region Overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            SetStyle((int) DialogFragmentStyle.NoTitle, Resource.Style.MainAppTheme_BusyAlertDialog);
            // With SetCanceledOnTouchOutside(false) in OnCreateDialog, neither the back key nor an
            // outside tap closes the dialog; only Cancel or Dismiss removes it.
            Cancelable = false;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.BusyAlertDialog, container, false);

            _messageTextView = view.FindViewById<TextView>(Resource.Id.Message);
            _messageTextView.TextSize = AppFontSizes.M;

            _messageTextView.Text = null;

            return view;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        // Updates the dialog call in order to bind all the properites
        public override void OnResume()
        {
            base.OnResume();

            UpdateDialogMessage();
        }

        protected BusyAlertDialog(IntPtr javaReference, Android.Runtime.JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        protected override void Dispose(bool disposing)
        {
            // The flag makes a second Dispose call do nothing and also stops UpdateDialogMessage
            // from writing to the released view.
            if (_disposed)
            {
                return;
            }

            _disposed = true;

            if (disposing)
            {
                _messageTextView?.Dispose();
                _messageTextView = null;
            }

            base.Dispose(disposing);
        }

        #endregion

        #region Private

        private bool _disposed;
        private string _message;
        private TextView _messageTextView;

        private void UpdateDialogMessage()
        {
            if (this._messageTextView == null || _disposed)
                return;

            _messageTextView.Text = this.Message;
        }

        #endregion
    }
}
