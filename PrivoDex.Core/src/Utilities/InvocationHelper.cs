/*
 * Static shortcuts that create a new InvocationManager for each call and forward to it. Each Task
 * completes once the action has run on the target thread and faults if it throws. The Func<Task>
 * overload waits for the returned task, not just for the delegate to start.
 */
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.Utilities
{
    public static class InvocationHelper
    {
        public static Task InvokeOnMainThreadAsync(Action action)
        {
            var manager = new InvocationManager();
            return manager.InvokeOnMainThreadAsync(action);
        }

        public static Task InvokeOnBackgroundThreadAsync(Action action)
        {
            var manager = new InvocationManager();
            return manager.InvokeOnBackgroundThreadAsync(action);
        }

        public static Task InvokeOnBackgroundThreadAsync(Func<Task> action)
        {
            var manager = new InvocationManager();
            return manager.InvokeOnBackgroundThreadAsync(action);
        }
    }
}
