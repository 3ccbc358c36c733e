/*
 * Shows a dialog fragment on the current top activity and dismisses it on cancel. Display resolves
 * that activity from the MvvmCross container and queues a show transaction. It then flushes
 * pending transactions on the main thread, so the dialog is attached by the time the returned task
 * finishes.
 */
using System;
using System.Threading.Tasks;
using Android.Runtime;
using AndroidX.Fragment.App;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Utilities;
using MvvmCross;
using MvvmCross.Platforms.Android;
using MvvmCross.Platforms.Android.Views;

namespace PrivoDex.Droid.Controls
{
    public abstract class BaseDialogFragment : DialogFragment, IDialog
    {
        public BaseDialogFragment()
        {
        }

        protected BaseDialogFragment(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer)
        {
        }

        public virtual Task Display()
        {
            var activity = Mvx.IoCProvider.Resolve<IMvxAndroidCurrentTopActivity>().Activity as FragmentActivity;
            FragmentManager manager = activity.SupportFragmentManager;
            FragmentTransaction transaction = manager.BeginTransaction();
            // The tag comes from the runtime type, so each subclass is shown under its own
            // fragment tag.
            Show(transaction, this.GetType().FragmentJavaName());

            return InvocationHelper.InvokeOnMainThreadAsync(() =>
            {
                manager.ExecutePendingTransactions();
            });
        }

        public virtual Task Cancel()
        {
            Dismiss();

            return Task.CompletedTask;
        }
    }
}
