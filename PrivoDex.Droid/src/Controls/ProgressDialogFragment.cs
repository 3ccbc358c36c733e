/*
 * Shows a progress bar with an optional message in a dialog the user cannot dismiss. The
 * constructor fixes the message, which is hidden when null or empty. PercentProgress stores each
 * new value and pushes it to the bar on the main thread. The bar exists only after OnCreateView,
 * which does not copy the stored value into it.
 */
using System;

using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Utilities;

using Xamarin.Essentials;

namespace PrivoDex.Droid.Controls
{
    /// <summary>
    /// A DialogFragment to show a progress bar with an optional message
    /// </summary>
    public class ProgressDialogFragment : BaseDialogFragment, IProgressDialog
    {
        public ProgressDialogFragment(string message)
        {
            _message = message;
        }

        public int PercentProgress
        {
            get => _percentProgress;
            set
            {
                if (_percentProgress == value)
                    return;

                _percentProgress = value;
                UpdateProgressBar();
            }
        }

        #region Overrides

        public override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            Cancelable = false;
        }

        public override Dialog OnCreateDialog(Bundle savedInstanceState)
        {
            var dialog = base.OnCreateDialog(savedInstanceState);
            dialog.SetCanceledOnTouchOutside(false);

            return dialog;
        }

        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            var view = inflater.Inflate(Resource.Layout.ProgressDialog, container);

            var messageLabel = view.FindViewById<TextView>(Resource.Id.MessageLabel);
            // A null or empty message takes the label out of the layout with Gone, so only the bar
            // shows.
            if (String.IsNullOrEmpty(_message))
            {
                messageLabel.Visibility = ViewStates.Gone;
            }
            messageLabel.Text = _message;

            _progressBar = view.FindViewById<ProgressBar>(Resource.Id.ProgressBar);

            // The bar is tinted with the remote config's secondary app color, converted to a
            // platform color.
            _progressBar.ProgressTintList = Android.Content.Res.ColorStateList.ValueOf(PrivoDex.Core.Utilities.AppConfigManager.Current.RemoteConfig.Colors.AppSecondaryColor.ToPlatformColor());

            return view;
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
                // Nulling the field makes a later UpdateProgressBar skip the bar through its null
                // check.
                _progressBar?.Dispose();
                _progressBar = null;
            }

            base.Dispose(disposing);
        }
        #endregion

        #region Private

        private readonly string _message;
        private ProgressBar _progressBar;
        private int _percentProgress;
        private bool _disposed;

        private void UpdateProgressBar()
        {
            // The task is not awaited, so the setter returns before the bar changes; the true
            // argument animates the change.
            InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                _progressBar?.SetProgress(PercentProgress, true);
            });
        }
        #endregion
    }
}
