/*
 * Platform dialogs: alerts that answer with a bool, action sheets that answer with a string, text
 * input dialogs, and busy and progress dialogs returned as IDialog objects for the caller to
 * display and cancel.
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public interface IDialogProvider
    {
        Task<bool> DisplayAlert(string title, string message, string acceptActionTitle, string cancelActionTitle);

        Task<bool> DisplayAlert(string title, string message, string cancelActionTitle);

        Task<string> DisplayActionSheet(
            string title,
            string cancelActiontitle,
            string destructionActionTitle,
            params string[] actionTitles);

        /// <summary>
        /// Creation here is synchronous; CreateBusyAlertOnMainThread wraps this call so it runs on
        /// the main thread.
        /// </summary>
        IDialog CreateBusyAlert(string message);

        Task<InputDialogResult> DisplayInputDialog(
            string title,
            string message,
            string inputPlaceholder,
            string acceptActionTitle,
            string cancelActionTitle);

        IProgressDialog CreateProgressDialog(string message);
    }
}
