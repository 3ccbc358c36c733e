using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Shared;
using PrivoDex.Droid.Framework;
using MvvmCross;
using MvvmCross.Presenters;

namespace PrivoDex.Droid.Utilities
{
    /// <summary>
    /// Helper to make sure that the timing is right to navigate to a ViewModel fragment programatically.
    /// Android app lifecycle management is a complex thing. You can't just expect .ShowViewModel<>() to succeed at any time. Lifecycle is not guaranteed.
    /// This utility checks to see if the view presenter is ready before navigating to a DialogFragment.
    /// If not ready, it will attempt once again after a delay. After a maximum number of timeout attempts, it gives up and assumes something has gone wrong.
    /// Alternatively you can manually use the bool property to check yourself. However you'll need to add your own attempt logic and timeouts.
    /// </summary>
    public class ViewPresenterReadyAwaiterUtility
    {
        private readonly TaskCompletionSource<bool> _taskCompletionSource;

        private ViewPresenterReadyAwaiterUtility()
        {
            _taskCompletionSource = new TaskCompletionSource<bool>();
        }

        public static Task<bool> WaitWhenReady()
        {
            var viewPresenter = Mvx.IoCProvider.Resolve<IMvxViewPresenter>() as AppMvxViewPresenter;

            // Already ready: complete at once without starting a timer.
            if (viewPresenter.IsFragmentManagerReady)
                return Task.FromResult(true);

            //not ready, wait and try again
            var instance = new ViewPresenterReadyAwaiterUtility();
            instance.Start(viewPresenter);
            return instance._taskCompletionSource.Task;
        }

        public void Start(AppMvxViewPresenter viewPresenter)
        {
            int maxAttempts = 10;
            // Captured by the timer callback, so the count carries across ticks for this one
            // instance.
            int attemptsTaken = 0;

            Mvx.IoCProvider.Resolve<IPlatformServices>().StartTimer(TimeSpan.FromMilliseconds(500), () =>
            {
                if (viewPresenter.IsFragmentManagerReady)
                {
                    // The result may be set only once. Returning false here and at the give-up
                    // branch ends the repeats so SetResult is not called a second time, which
                    // would throw.
                    _taskCompletionSource.SetResult(true);
                    return false;
                }

                // Checked after the readiness test, so a presenter that becomes ready on the last
                // tick still yields true. With 10 attempts, false is set on the eleventh not-ready
                // tick, about 5.5 seconds after Start.
                if (attemptsTaken >= maxAttempts)
                {
                    // Give up, failure
                    _taskCompletionSource.SetResult(false);
                    return false;
                }

                //not ready yet. call again later
                attemptsTaken++;
                return true;
            });
        }
    }
}
