/*
 * A contract that runs registered refresh actions on intervals, and optionally on push
 * notifications as well. It raises events when a refresh starts and finishes, and offers start,
 * stop, refresh, forced refresh, and stop-and-reset calls.
 */
using System;
using System.Threading.Tasks;

namespace PrivoDex.Core.Controllers
{
    public interface IScheduledRefreshController
    {
        event EventHandler RefreshStarted;
        event EventHandler RefreshFinished;
        void RegisterRefreshAction(Func<Task> refreshAction, TimeSpan refreshInterval, bool refreshOnPushNotification = false);

        void Start();

        void Stop();

        void Refresh();

        void ForceRefresh();

        void StopAndReset();
    }
}
