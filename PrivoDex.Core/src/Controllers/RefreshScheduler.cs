/*
 * Runs one refresh action at most once per interval, driven by a one-second platform timer started
 * on the first Start call. Each tick checks whether the scheduler is stopped or busy and whether
 * the interval has passed since the last refresh began. A failed refresh marks a retry, so the
 * next tick runs again without waiting for the interval. Stop only makes ticks do nothing and does
 * not end the timer. Refresh respects the stopped state, and ForceRefresh ignores it.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Utilities;
using MvvmCross;

namespace PrivoDex.Core.Controllers
{
    public class RefreshScheduler
    {
        readonly TimeSpan _refreshInterval;
        readonly Func<Task> _refreshAction;
        /// <summary>
        /// Guards against starting a second platform timer when Start is called again after Stop.
        /// </summary>
        volatile bool _isTimerStarted;
        volatile bool _isStopped;
        /// <summary>
        /// Set when a refresh begins, so the interval is measured from start to start. The default
        /// value makes the next tick refresh at once.
        /// </summary>
        DateTime _lastRefresh;
        /// <summary>
        /// Set after a failure so that the next tick, about a second later, skips the interval
        /// check.
        /// </summary>
        volatile bool _isRetryScheduled;
        volatile bool _isRefreshing;
        static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
        
        public RefreshScheduler(Func<Task> refreshAction, TimeSpan refreshInterval, bool refreshOnPushNotification)
        {
            _refreshAction = refreshAction;
            _refreshInterval = refreshInterval;
            RefreshOnPushNotification = refreshOnPushNotification;
        }

        public event EventHandler RefreshStarted;
        public event EventHandler RefreshFinished;
        public bool RefreshOnPushNotification { get; }

        public void Refresh()
        {
            if (_isStopped)
            {
                return;
            }

            InvokeRefresh();
        }

        public void ForceRefresh()
        {
            InvokeRefresh();
        }

        public void Start()
        {
            _isStopped = false;
            if (_isTimerStarted)
            {
                return;
            }
            // Runs one check right away so that a due refresh does not wait for the first timer
            // tick.
            DoScheduledRefresh();
            InvocationHelper.InvokeOnMainThreadAsync(() =>
                Mvx.IoCProvider.Resolve<IPlatformServices>()
                    .StartTimer(TimeSpan.FromSeconds(1), DoScheduledRefresh));
            _isTimerStarted = true;
        }

        public void Stop()
        {
            _isStopped = true;
        }

        public void StopAndReset()
        {
            Stop();
            // Clears the last-refresh time so that after the next Start the first tick sees a huge
            // elapsed time and refreshes at once.
            _lastRefresh = default(DateTime);
        }

        bool DoScheduledRefresh()
        {
            var timeSince = DateTime.Now - _lastRefresh;
            // && binds tighter than ||, so this reads as stopped, or busy, or (no retry and not
            // yet due). With a 60 s interval, ticks 1 to 59 seconds after a refresh began return
            // early.
            if (_isStopped || _isRefreshing || !_isRetryScheduled && timeSince.Ticks < _refreshInterval.Ticks)
            {
                return true;
            }

            InvokeRefresh();
            return true;
        }

        /// <summary>
        /// async void, so callers cannot await it. Every exception from the action is caught here
        /// and turned into a retry.
        /// </summary>
        async void InvokeRefresh()
        {
            if (_isRefreshing)
            {
                Logger.Debug("Attempted to refresh while a refresh was in progress.");
                return;
            }

            _isRefreshing = true;
            _lastRefresh = DateTime.Now;
            _isRetryScheduled = false;
            RefreshStarted?.Invoke(this, EventArgs.Empty);
            try
            {
                await InvocationHelper.InvokeOnBackgroundThreadAsync(_refreshAction);
            }
            catch (Exception ex)
            {
                Logger.Debug("InvokeRefresh error: " + ex.Message);
                ScheduleRetry();
            }
            finally
            {
                RefreshFinished?.Invoke(this, EventArgs.Empty);
                // The flag is cleared only after RefreshFinished handlers have run, so a refresh
                // started from inside such a handler is refused.
                _isRefreshing = false;
            }
        }

        void ScheduleRetry()
        {
            _isRetryScheduled = true;
        }
    }
}
