/*
 * Groups several RefreshScheduler instances behind one start, stop and refresh interface and
 * merges their events. RefreshStarted fires when the first scheduler begins while none are
 * running, and RefreshFinished fires when the last running one ends, tracked by a shared counter.
 * A received push notification force-refreshes the schedulers that opted in. Schedulers added
 * after Start are not started until Start is called again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Events;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.Annotations;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using MvvmCross;

namespace PrivoDex.Core.Controllers
{
    [UsedImplicitly]
    class ScheduledRefreshController : IScheduledRefreshController
    {
        static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();
        readonly INetworkStatusController _networkStatusController;
        /// <summary>
        /// Counts schedulers whose refresh has started but not finished. The outer events fire only
        /// when it moves from 0 or back to 0.
        /// </summary>
        int _refreshInProgressCounter = 0;
        readonly List<RefreshScheduler> _refreshSchedulers = new List<RefreshScheduler>();

        public ScheduledRefreshController(
            INetworkStatusController networkStatusController,
            IMessageBroker messageBroker)
        {
            _networkStatusController = networkStatusController;

            // Subscribes only when the status is Offline at construction, and the handler removes
            // itself at the first change.
            if (_networkStatusController.CurrentStatus.Equals(NetworkStatus.Offline))
            {
                _networkStatusController.NetworkStatusChanged += OnNetworkStatusChanged;
            }
            messageBroker.Subscribe<NotificationReceivedMessage>(PushReceived);
        }

        public event EventHandler RefreshStarted;
        public event EventHandler RefreshFinished;

        public void RegisterRefreshAction(Func<Task> refreshAction, TimeSpan refreshInterval, bool refreshOnPushNotification = false)
        {
            var scheduler = new RefreshScheduler(refreshAction, refreshInterval, refreshOnPushNotification);
            _refreshSchedulers.Add(scheduler);
            scheduler.RefreshStarted += Scheduler_RefreshStarted;
            scheduler.RefreshFinished += Scheduler_RefreshFinished;
        }

        public void Start()
        {
            foreach (var scheduler in _refreshSchedulers)
            {
                scheduler.Start();
            }
        }

        public void Stop()
        {
            foreach (var scheduler in _refreshSchedulers)
            {
                scheduler.Stop();
            }
        }

        public void StopAndReset()
        {
            foreach (var scheduler in _refreshSchedulers)
            {
                scheduler.StopAndReset();
            }
        }


        public void Refresh()
        {
            foreach (var scheduler in _refreshSchedulers)
            {
                scheduler.Refresh();
            }
        }

        public void ForceRefresh()
        {
            foreach (var scheduler in _refreshSchedulers)
            {
                scheduler.ForceRefresh();
            }
        }

        void PushReceived(NotificationReceivedMessage message)
        {
            // ForceRefresh bypasses the stopped state, so opted-in schedulers refresh on a push
            // even while the controller is stopped.
            foreach (var scheduler in _refreshSchedulers.Where(s => s.RefreshOnPushNotification))
            {
                scheduler.ForceRefresh();
            }
        }

        void Scheduler_RefreshStarted(object sender, EventArgs e)
        {
            if (_refreshInProgressCounter == 0)
            {
                Logger.Debug("RefreshStarted fired!");
                // The sender passed on is the scheduler that happened to start first, not this
                // controller.
                RefreshStarted?.Invoke(sender, e);
            }
            _refreshInProgressCounter++;
            Logger.Debug("Received {0}.RefreshStarted, total started = {1}", sender.GetType().FullName, _refreshInProgressCounter);
        }

        void Scheduler_RefreshFinished(object sender, EventArgs e)
        {
            // Example: two schedulers start, taking the count to 2. The first to finish brings it
            // to 1 with no event, and the second brings it to 0 and raises RefreshFinished.
            _refreshInProgressCounter--;
            Logger.Debug("Received {0}.RefreshFinished, waiting for {1} to finish", sender.GetType().FullName, _refreshInProgressCounter);
            if (_refreshInProgressCounter == 0)
            {
                Logger.Debug("RefreshFinished fired!");
                RefreshFinished?.Invoke(sender, e);
            }
        }

        /// <summary>
        /// Does nothing except detach itself, so the subscription made in the constructor lasts for
        /// one status change only.
        /// </summary>
        void OnNetworkStatusChanged(object sender, NetworkStatusEventArgs e)
        {
            _networkStatusController.NetworkStatusChanged -= OnNetworkStatusChanged;
        }
    }
}
