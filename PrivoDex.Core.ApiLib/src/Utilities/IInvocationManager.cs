/*
 * Runs work on the main thread or a background thread and returns a task; one background overload
 * takes an async function.
 */
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Utilities
{
    public interface IInvocationManager
    {
        Task InvokeOnMainThreadAsync(Action action);

        Task InvokeOnBackgroundThreadAsync(Action action);

        Task InvokeOnBackgroundThreadAsync(Func<Task> action);
    }
}
