/*
 * Runs work on the main thread or the thread pool through a dispatch delegate. A
 * TaskCompletionSource reports completion, or the thrown exception, back to the caller as a Task.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Utilities;
using Xamarin.Essentials;

namespace PrivoDex.Core.Utilities
{
    public class InvocationManager : IInvocationManager
    {
        public Task InvokeOnMainThreadAsync(Action action)
        {
            return ControlledInvocationAsync(MainThread.BeginInvokeOnMainThread, AsyncActionAdapter(action));
        }

        public Task InvokeOnBackgroundThreadAsync(Action action)
        {
            return ControlledInvocationAsync(a => Task.Run(a), AsyncActionAdapter(action));
        }

        public Task InvokeOnBackgroundThreadAsync(Func<Task> action)
        {
            return ControlledInvocationAsync(a => Task.Run(a), action);
        }

        private static Func<Task> AsyncActionAdapter(Action action)
        {
            // Wraps a synchronous action as an already-completed task, so both overload kinds
            // share ControlledInvocationAsync; an exception thrown by the action surfaces at the
            // await below.
            return () =>
            {
                action();
                return Task.FromResult(0);
            };
        }

        private static Task ControlledInvocationAsync(Action<Action> invocationDelegate, Func<Task> action)
        {
            var tcs = new TaskCompletionSource<bool>();
            // The async lambda is passed as an Action, so the dispatcher cannot observe its
            // completion. The returned task is driven only by the TaskCompletionSource, which is
            // set after the awaited work ends. For Task.Run, the task it returns is discarded for
            // the same reason.
            invocationDelegate(async () =>
            {
                try
                {
                    await action();
                }
                catch (Exception e)
                {
                    // Needed to handled exceptions on the main thread
                    tcs.SetException(e);
                    return;
                }

                tcs.SetResult(true);
            });
            return tcs.Task;
        }
    }
}
