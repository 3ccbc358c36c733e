// Stand-in for MvvmCross.Base main-thread dispatching: IMvxMainThreadDispatcher,
// IMvxMainThreadAsyncDispatcher, a base class for platform dispatchers and the inline default.
using System;
using System.Threading.Tasks;
using MvvmCross.Logging;

namespace MvvmCross.Base
{
    public interface IMvxMainThreadDispatcher
    {
        bool RequestMainThreadAction(Action action, bool maskExceptions = true);
        bool IsOnMainThread { get; }
    }

    public interface IMvxMainThreadAsyncDispatcher
    {
        Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true);
        Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true);
    }

    /// <summary>Platforms derive from this and post RequestMainThreadAction to their UI thread.</summary>
    public abstract class MvxMainThreadAsyncDispatcher : IMvxMainThreadDispatcher, IMvxMainThreadAsyncDispatcher
    {
        public abstract bool RequestMainThreadAction(Action action, bool maskExceptions = true);
        public abstract bool IsOnMainThread { get; }

        public Task ExecuteOnMainThreadAsync(Action action, bool maskExceptions = true)
            => ExecuteOnMainThreadAsync(() => { action(); return Task.CompletedTask; }, maskExceptions);

        public Task ExecuteOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
        {
            var completion = new TaskCompletionSource<bool>();
            RequestMainThreadAction(async () =>
            {
                try
                {
                    await action();
                    completion.TrySetResult(true);
                }
                catch (Exception e)
                {
                    if (!maskExceptions) { completion.TrySetException(e); return; }
                    MvxLogHost.Default.Error(e, "Exception masked on main thread");
                    completion.TrySetResult(false);
                }
            }, false);
            return completion.Task;
        }

        protected static void ExceptionMaskedAction(Action action, bool maskExceptions)
        {
            try
            {
                action();
            }
            catch (Exception e) when (maskExceptions)
            {
                MvxLogHost.Default.Error(e, "Exception masked on main thread");
            }
        }
    }

    /// <summary>Default dispatcher: every thread counts as the main thread and actions run inline.</summary>
    public class MvxInlineMainThreadDispatcher : MvxMainThreadAsyncDispatcher
    {
        public override bool IsOnMainThread => true;

        public override bool RequestMainThreadAction(Action action, bool maskExceptions = true)
        {
            ExceptionMaskedAction(action, maskExceptions);
            return true;
        }
    }

    /// <summary>Finds the registered dispatcher, falling back to the inline one.</summary>
    public static class MvxMainThread
    {
        static readonly MvxInlineMainThreadDispatcher Inline = new MvxInlineMainThreadDispatcher();

        public static IMvxMainThreadAsyncDispatcher AsyncDispatcher
            => Mvx.IoCProvider.TryResolve<IMvxMainThreadAsyncDispatcher>(out var d) ? d : Inline;

        public static IMvxMainThreadDispatcher Dispatcher
            => Mvx.IoCProvider.TryResolve<IMvxMainThreadDispatcher>(out var d) ? d : Inline;

        public static bool IsOnMainThread => Dispatcher.IsOnMainThread;

        /// <summary>Runs the action now when on the main thread, else posts it there.</summary>
        public static void Run(Action action, bool maskExceptions = true)
        {
            var dispatcher = Dispatcher;
            if (dispatcher.IsOnMainThread) action();
            else dispatcher.RequestMainThreadAction(action, maskExceptions);
        }
    }

    /// <summary>Base for objects that marshal work to the main thread.</summary>
    public abstract class MvxMainThreadDispatchingObject
    {
        protected IMvxMainThreadAsyncDispatcher AsyncDispatcher => MvxMainThread.AsyncDispatcher;

        protected Task InvokeOnMainThreadAsync(Action action, bool maskExceptions = true)
            => AsyncDispatcher.ExecuteOnMainThreadAsync(action, maskExceptions);

        protected Task InvokeOnMainThreadAsync(Func<Task> action, bool maskExceptions = true)
            => AsyncDispatcher.ExecuteOnMainThreadAsync(action, maskExceptions);
    }
}
