/*
 * Shows alert, input and action-sheet dialogs as support DialogFragments and returns each user
 * choice as an awaitable task. Every Display method creates a TaskCompletionSource and registers
 * one action per button, whose callback completes that source with the button's result. It then
 * presents the fragment on the current activity and returns the task at once. The task finishes
 * only when an action callback runs. Busy and progress dialogs are only created here, not shown,
 * and are handed back through the dialog interfaces.
 */
using System.Linq;
using System.Threading.Tasks;
using AndroidX.Fragment.App;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Droid.Controls;
using MvvmCross.Platforms.Android.Views;
using IDialog = PrivoDex.Core.ApiLib.Utilities.Platform.IDialog;

namespace PrivoDex.Droid.Utilities.Platform
{
	public class DialogProvider : IDialogProvider
    {
        #region IDialogProvider

        /// <summary>
        /// The cancel button is always added and completes the task with false. The accept button
        /// is added only when its title is non-empty and completes the task with true, so a null
        /// accept title gives a single-button alert.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string acceptActionTitle, string cancelActionTitle)
        {
            TaskCompletionSource<bool> taskCompletionSource = new TaskCompletionSource<bool>();
            AlertDialogFragment dialogFragment = new AlertDialogFragment(title, message);

            dialogFragment.AddAction(cancelActionTitle, DialogActionStyle.Cancel, () => taskCompletionSource.SetResult(false));

            if (!string.IsNullOrEmpty(acceptActionTitle))
            {
                dialogFragment.AddAction(acceptActionTitle, DialogActionStyle.Default, () => taskCompletionSource.SetResult(true));
            }

            PresentDialogFragment(dialogFragment);
            return taskCompletionSource.Task;
        }

        /// <summary>
        /// Passes null as the accept title, so only the cancel button appears and the task can only
        /// yield false.
        /// </summary>
        public Task<bool> DisplayAlert(string title, string message, string cancelActionTitle)
        {
            return DisplayAlert(title, message, null, cancelActionTitle);
        }

        /// <summary>
        /// Follows the same button rules as DisplayAlert. Both buttons pass back the typed text, so
        /// the result carries the input even when the user cancels.
        /// </summary>
        public Task<InputDialogResult> DisplayInputDialog(string title, string message, string inputPlaceholder, string acceptActionTitle, string cancelActionTitle)
        {
            TaskCompletionSource<InputDialogResult> taskCompletionSource = new TaskCompletionSource<InputDialogResult>();
            InputDialogFragment dialogFragment = new InputDialogFragment(title, message, inputPlaceholder);

            dialogFragment.AddAction(cancelActionTitle, DialogActionStyle.Cancel, inputText => taskCompletionSource.SetResult(new InputDialogResult(false, inputText)));

            if (!string.IsNullOrEmpty(acceptActionTitle))
            {
                dialogFragment.AddAction(acceptActionTitle, DialogActionStyle.Default, inputText => taskCompletionSource.SetResult(new InputDialogResult(true, inputText)));
            }

            PresentDialogFragment(dialogFragment);
            return taskCompletionSource.Task;
        }
        
        /// <summary>
        /// The task yields the title of the tapped button, so callers tell choices apart by title
        /// and cannot distinguish duplicate titles. Buttons are added in this order: cancel, then
        /// the destructive button if its title is non-empty, then the remaining titles in order. A
        /// null or empty actionTitles adds no extra buttons.
        /// </summary>
        public Task<string> DisplayActionSheet(string title, string cancelActiontitle, string destructionActionTitle, params string[] actionTitles)
        {
            TaskCompletionSource<string> taskCompletionSource = new TaskCompletionSource<string>();
            ActionSheetDialogFragment dialogFragment = new ActionSheetDialogFragment(title);

            dialogFragment.AddAction(cancelActiontitle, DialogActionStyle.Cancel, () => taskCompletionSource.SetResult(cancelActiontitle));

            if (!string.IsNullOrEmpty(destructionActionTitle))
            {
                dialogFragment.AddAction(destructionActionTitle, DialogActionStyle.Destructive, () => taskCompletionSource.SetResult(destructionActionTitle));
            }

            if (actionTitles?.Any() == true)
            {
                foreach (var actionTitle in actionTitles)
                {
                    dialogFragment.AddAction(actionTitle, DialogActionStyle.Default, () => taskCompletionSource.SetResult(actionTitle));
                }
            }

            PresentDialogFragment(dialogFragment);
            return taskCompletionSource.Task;
        }

        public IDialog CreateBusyAlert(string message)
        {
            BusyAlertDialog dialog = new BusyAlertDialog(message);
            return dialog;
        }

        public IProgressDialog CreateProgressDialog(string message)
        {
            ProgressDialogFragment dialog = new ProgressDialogFragment(message);
            return dialog;
        }

        /// <summary>
        /// Needs the current activity to be an AndroidX FragmentActivity. The fragment's Java class
        /// name is used as the transaction tag.
        /// </summary>
        private void PresentDialogFragment(DialogFragment dialogFragment)
        {
            FragmentTransaction transaction = (global::Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity as AndroidX.Fragment.App.FragmentActivity).SupportFragmentManager.BeginTransaction();
            dialogFragment.Show(transaction, dialogFragment.GetType().FragmentJavaName());
        }

        #endregion
    }
}
