using System;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Controllers
{
    // Base for controllers that must wait for the app controller to start or stop before acting.
    public abstract class AbstractAppControllerMonitor
    {
        private readonly IAppController _appController;

        protected AbstractAppControllerMonitor(IAppController appController)
        {
            _appController = appController;
        }

        // Completes with true once the app controller is started (or resumed), false if cancelled first.
        protected async Task<bool> WaitAppControllerStarted(CancellationToken cancellationToken = default)
        {
            var started = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler handler = (sender, args) => started.TrySetResult(true);

            _appController.OnStarted += handler;
            try
            {
                if (IsStarted(_appController.State))
                {
                    return true;
                }

                using (cancellationToken.Register(() => started.TrySetResult(false)))
                {
                    return await started.Task;
                }
            }
            finally
            {
                _appController.OnStarted -= handler;
            }
        }

        // Completes once the app controller is stopped (or was never started), or when cancelled.
        protected async Task WaitAppControllerStopped(CancellationToken cancellationToken = default)
        {
            var stopped = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            EventHandler handler = (sender, args) => stopped.TrySetResult(true);

            _appController.OnStopped += handler;
            try
            {
                if (!IsStarted(_appController.State))
                {
                    return;
                }

                using (cancellationToken.Register(() => stopped.TrySetResult(false)))
                {
                    await stopped.Task;
                }
            }
            finally
            {
                _appController.OnStopped -= handler;
            }
        }

        private static bool IsStarted(AppControllerStates state)
        {
            return state == AppControllerStates.Started || state == AppControllerStates.Resumed;
        }
    }
}
