/*
 * Creates a busy alert on the main thread and hands it back through a task, so code on any thread
 * can await the dialog.
 */
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using MvvmCross;

namespace PrivoDex.Core.ApiLib.Extensions
{
	public static class IDialogProviderExtensions
	{
		public static Task<IDialog> CreateBusyAlertOnMainThread(this IDialogProvider dialogProvider, string message = null)
		{
			var invocationManager = Mvx.IoCProvider.Resolve<IInvocationManager>();

			var busyAlertCompletionSource = new TaskCompletionSource<IDialog>();

			// The task from InvokeOnMainThreadAsync is not awaited; callers wait on the completion
			// source instead, which is set once the alert exists.
			invocationManager.InvokeOnMainThreadAsync(() => {
				var result = dialogProvider.CreateBusyAlert(message);
				busyAlertCompletionSource.SetResult(result);
			});

			return busyAlertCompletionSource.Task;
		}
	}
}
