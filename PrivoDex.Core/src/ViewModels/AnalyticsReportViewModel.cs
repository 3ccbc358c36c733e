/*
 * Presents an analytics report by mirroring an analytics report model into bindable properties,
 * and moves the numbers towards new model values one unit at a time instead of jumping. The
 * constructor seeds the local copies and both charts from the model and subscribes to its
 * PropertyChanged; ViewDestroy removes that subscription. Each model change is routed by property
 * name: colour, period and last-updated are re-raised or copied, chart entries are replaced, and
 * numeric changes start a stepping task that first cancels any earlier one for the same value
 * through its own CancellationTokenSource. Initialize runs the refresh command once, which sends a
 * refresh request through the message broker while IsRefreshingReport blocks re-entry.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Utilities;
using Microcharts;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class AnalyticsReportViewModel : BaseNetworkStatusMonitoringViewModel
    {
        private readonly IAnalyticsReportModel _analyticsReportModel;
        private readonly IMessageBroker _messageBroker;
        /// <summary>
        /// Displayed counterpart of the model's TotalContentViewsForPeriod, which the stepping loop
        /// moves towards the model value.
        /// </summary>
        private int _totalUniqueUsers;
        private int _totalUniqueGuestUsersPercent;
        private int _reportPeriod;
        /// <summary>
        /// Items are count, percent change, tendency and timescale days, in the order the
        /// RecentActiveUsers summary describes; never null after construction, which the Equals
        /// call in the setter relies on.
        /// </summary>
        private Tuple<int,int,int,int> _recentActiveUsers;
        /// <summary>
        /// One source per stepped value, so a new change cancels only the stepping of that value
        /// and leaves the others running.
        /// </summary>
        private CancellationTokenSource _totalUniqueUsersCancellationTokenSource;
        private CancellationTokenSource _recentActiveUsersCancellationTokenSource;
        private CancellationTokenSource _totalUniqueGuestUsersCancellationTokenSource;
        private bool _isRefreshingReport;
        /// <summary>
        /// Created lazily by the RefreshReportCommand getter, which is why the IsRefreshingReport
        /// setter uses a null-conditional call on it.
        /// </summary>
        private MvxAsyncCommand _refreshReportCommand;

        public AnalyticsReportViewModel(INetworkStatusController networkStatusController,
                                        IAnalyticsReportModel analyticsReportModel,
                                        IMessageBroker messageBroker) : base(networkStatusController)
        {
            _analyticsReportModel = analyticsReportModel;
            _messageBroker = messageBroker;

            // Seeding from the model means later changes step from the current model value rather
            // than from zero.
            _totalUniqueUsers = _analyticsReportModel.TotalContentViewsForPeriod;
            _recentActiveUsers = Tuple.Create(_analyticsReportModel.RecentActiveUsers,
                                              _analyticsReportModel.RecentActiveUsersPercentChange,
                                              _analyticsReportModel.RecentActiveUsersChangeTendency,
                                              _analyticsReportModel.RecentActiveUsersTimescaleDays);
            _totalUniqueGuestUsersPercent = _analyticsReportModel.TotalUniqueGuestUsersPercent;
            _reportPeriod = _analyticsReportModel.RecentActiveUsersTimescaleDays;

            // Stays subscribed until ViewDestroy removes the handler.
            _analyticsReportModel.PropertyChanged += AnalyticsReportModel_PropertyChanged;

            RecentActiveUsersChart = new LineChart
            {
                Entries = _analyticsReportModel.RecentActiveUsersChartData,
                LabelTextSize = 32,
                LabelOrientation = Orientation.Vertical
            };
            RegisteredUsersChart = new DonutChart
            {
                Entries = _analyticsReportModel.RegisteredUsersChartData,
                LabelMode = LabelMode.None
            };
        }

        #region - Public Properties -

        public DateTime LastUpdated => _analyticsReportModel.LastUpdated;

        public System.Drawing.Color PrimaryReportColor => _analyticsReportModel.PrimaryReportColor;

        public int TotalUniqueUsers
        {
            get => _totalUniqueUsers;
            private set
            {
                if (_totalUniqueUsers == value)
                {
                    return;
                }

                _totalUniqueUsers = value;
                RaisePropertyChanged(nameof(TotalUniqueUsers));
            }
        }

        public bool IsRefreshingReport
        {
            get => _isRefreshingReport;
            private set
            {
                if (_isRefreshingReport == value)
                {
                    return;
                }

                _isRefreshingReport = value;
                RaisePropertyChanged(nameof(IsRefreshingReport));
                // Makes the command re-query RefreshReportCommand_CanExecute, so bound controls
                // are disabled for the length of a refresh.
                _refreshReportCommand?.RaiseCanExecuteChanged();
            }
        }

        /// <summary>
        /// Get Recent active user data.
        /// Item1 is the count of Recent Active Users
        /// Item2 is the percentage change recently
        /// Item3 is the tendency of the percentage changed since last averaging
        /// Item4 is the average timescale in Days.
        /// </summary>
        public Tuple<int,int,int,int> RecentActiveUsers
        {
            get => _recentActiveUsers;
            private set
            {
                // Tuple.Equals compares the items by value, so assigning a tuple with the same
                // four numbers raises no notification.
                if (_recentActiveUsers.Equals(value))
                {
                    return;
                }

                _recentActiveUsers = value;
                RaisePropertyChanged(nameof(RecentActiveUsers));
            }
        }

        public int ReportPeriod
        {
            get => _reportPeriod;
            private set
            {
                if (_reportPeriod.Equals(value))
                {
                    return;
                }

                _reportPeriod = value;
                RaisePropertyChanged(nameof(ReportPeriod));
            }
        }

        public int TotalUniqueGuestUsersPercent
        {
            get => _totalUniqueGuestUsersPercent;
            private set
            {
                if (_totalUniqueGuestUsersPercent == value)
                {
                    return;
                }

                _totalUniqueGuestUsersPercent = value;
                RaisePropertyChanged(nameof(TotalUniqueGuestUsersPercent));
            }
        }

        public LineChart RecentActiveUsersChart { get; }

        public DonutChart RegisteredUsersChart { get; }

        #endregion

        #region - Commands -

        /// <summary>
        /// The created command is cached in the field, so every read returns the same instance.
        /// </summary>
        public ICommand RefreshReportCommand => _refreshReportCommand ?? (_refreshReportCommand = new MvxAsyncCommand(RefreshReportCommand_Handler,
                                                                    RefreshReportCommand_CanExecute));

        #endregion

        #region - Initialize and life cycle -

        public override async Task Initialize()
        {
            await base.Initialize();
            // The cast holds because the getter only ever creates an MvxAsyncCommand; awaiting
            // ExecuteAsync keeps Initialize running until the first refresh request finishes.
            await ((MvxAsyncCommand)RefreshReportCommand).ExecuteAsync();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            base.ViewDestroy(viewFinishing);

            _analyticsReportModel.PropertyChanged -= AnalyticsReportModel_PropertyChanged;
        }

        #endregion

        #region - Model event handelers -

        private void AnalyticsReportModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only this first pair is an if/else-if; the later checks are separate ifs because one
            // name can trigger several updates, e.g. TotalContentViewsForPeriod restarts both the
            // unique-users and guest-percent steppers, and RecentActiveUsersTimescaleDays sets
            // ReportPeriod and restarts the recent-users stepper.
            if (e.PropertyName.Equals(nameof(_analyticsReportModel.PrimaryReportColor)))
            {
                RaisePropertyChanged(nameof(PrimaryReportColor));
            }
            else if (e.PropertyName.Equals(nameof(_analyticsReportModel.RecentActiveUsersTimescaleDays)))
            {
                ReportPeriod = _analyticsReportModel.RecentActiveUsersTimescaleDays;
            }
            if (e.PropertyName.Equals(nameof(_analyticsReportModel.TotalContentViewsForPeriod)))
            {
                // Cancelling before replacing the source stops the older loop, so two loops never
                // step the same value at once.
                _totalUniqueUsersCancellationTokenSource?.Cancel();
                _totalUniqueUsersCancellationTokenSource = new CancellationTokenSource();
                // Not awaited: the handler returns once the stepping task reaches its first await,
                // and the task carries on by itself.
                UpdateTotalUniqueUsers(_totalUniqueUsersCancellationTokenSource.Token);
            }
            if (e.PropertyName.Equals(nameof(_analyticsReportModel.RecentActiveUsers)) ||
                e.PropertyName.Equals(nameof(_analyticsReportModel.RecentActiveUsersPercentChange)) ||
                e.PropertyName.Equals(nameof(_analyticsReportModel.RecentActiveUsersTimescaleDays)))
            {
                _recentActiveUsersCancellationTokenSource?.Cancel();
                _recentActiveUsersCancellationTokenSource = new CancellationTokenSource();
                UpdateRecentActiveUsers(_recentActiveUsersCancellationTokenSource.Token);
            }
            if (e.PropertyName.Equals(nameof(_analyticsReportModel.RecentActiveUsersChartData)))
            {
                // The existing chart instance is kept and only its entries change, so bindings to
                // RecentActiveUsersChart keep pointing at the same object.
                RecentActiveUsersChart.Entries = _analyticsReportModel.RecentActiveUsersChartData;
            }
            if (e.PropertyName.Equals(nameof(_analyticsReportModel.TotalContentViewsForPeriod)) ||
                e.PropertyName.Equals(nameof(_analyticsReportModel.TotalUniqueGuestUsersPercent)))
            {
                _totalUniqueGuestUsersCancellationTokenSource?.Cancel();
                _totalUniqueGuestUsersCancellationTokenSource = new CancellationTokenSource();
                UpdateTotalUniqueGuestUsersPercent(_totalUniqueGuestUsersCancellationTokenSource.Token);
            }
            if (e.PropertyName.Equals(nameof(_analyticsReportModel.RegisteredUsersChartData)))
            {
                RegisteredUsersChart.Entries = _analyticsReportModel.RegisteredUsersChartData;
            }
            if (e.PropertyName.Equals(nameof(_analyticsReportModel.LastUpdated)))
            {
                RaisePropertyChanged(nameof(LastUpdated));
            }
        }

        #endregion

        #region - Command handlers -

        private Task RefreshReportCommand_Handler() =>
            InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                // Set inside the background lambda and cleared in finally, so CanExecute turns
                // true again even if the request throws.
                IsRefreshingReport = true;
                try
                {
                    // The bool reply from the broker is not examined here.
                    await _messageBroker.SendRequest<RefreshAnalyticsReportMessage, bool>(new RefreshAnalyticsReportMessage());
                }
                finally
                {
                    IsRefreshingReport = false;
                }
            });

        private bool RefreshReportCommand_CanExecute() => !IsRefreshingReport;

        #endregion

        #region - Private methods -

        /// <summary>
        /// Update the Total Unique users so that it linearly interpolates its way to the common value.
        /// </summary>
        /// <param name="cancellationToken">Cancel the action if a new value is received.</param>
        private async Task UpdateTotalUniqueUsers(CancellationToken cancellationToken)
        {
            // Moves one unit per loop pass with a 1 ms delay before each step; going from 100 to
            // 105 takes five passes, each raising TotalUniqueUsers. The target is re-read on every
            // pass, so a model value that moves further in the same direction is followed by the
            // same loop.
            if (_totalUniqueUsers == _analyticsReportModel.TotalContentViewsForPeriod)
            {
                return;
            }
            else if (_totalUniqueUsers < _analyticsReportModel.TotalContentViewsForPeriod)
            {
                while (_totalUniqueUsers < _analyticsReportModel.TotalContentViewsForPeriod)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(1));
                    // Checked after the delay and before the step, so a cancelled loop leaves the
                    // value where its last step put it and the newer task takes over from there.
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    TotalUniqueUsers += 1;
                }
                
            }
            else
            {
                while(_totalUniqueUsers > _analyticsReportModel.TotalContentViewsForPeriod)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(1));
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    TotalUniqueUsers -= 1;
                }
            }
        }

        /// <summary>
        /// Update the recently active users data.
        /// </summary>
        /// <param name="cancellationToken">Cancel if a new event is received.</param>
        private async Task UpdateRecentActiveUsers(CancellationToken cancellationToken)
        {
            // Cancellation is checked only here, at the start of each call; a newer token stops
            // the chain at its next call.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // All four items must match to stop. A change only to tendency or timescale finishes
            // in one call, because those two are copied directly below.
            if (RecentActiveUsers.Item1 == _analyticsReportModel.RecentActiveUsers &&
                RecentActiveUsers.Item2 == _analyticsReportModel.RecentActiveUsersPercentChange &&
                RecentActiveUsers.Item3 == _analyticsReportModel.RecentActiveUsersChangeTendency &&
                RecentActiveUsers.Item4 == _analyticsReportModel.RecentActiveUsersTimescaleDays)
            {
                return;
            }

            await Task.Delay(TimeSpan.FromMilliseconds(1));

            // Count and percent change each move one unit towards the model. Displayed (10, 3)
            // with target (12, 2) gives (11, 2), then (12, 2), and the third call sees all items
            // equal and returns.
            int cachedCount = RecentActiveUsers.Item1;
            int cachedPercentChange = RecentActiveUsers.Item2;

            if (cachedCount < _analyticsReportModel.RecentActiveUsers)
            {
                cachedCount += 1;
            }
            else if (cachedCount > _analyticsReportModel.RecentActiveUsers)
            {
                cachedCount -= 1;
            }

            if (cachedPercentChange < _analyticsReportModel.RecentActiveUsersPercentChange)
            {
                cachedPercentChange += 1;
            }
            else if (cachedPercentChange > _analyticsReportModel.RecentActiveUsersPercentChange)
            {
                cachedPercentChange -= 1;
            }

            RecentActiveUsers = Tuple.Create(cachedCount,
                                             cachedPercentChange,
                                             _analyticsReportModel.RecentActiveUsersChangeTendency,
                                             _analyticsReportModel.RecentActiveUsersTimescaleDays);

            // Recursive and not awaited: each call's Task completes once this next call is
            // started, and the chain runs until the values match or the token is cancelled.
            UpdateRecentActiveUsers(cancellationToken);
        }

        /// <summary>
        /// Update the Total Unique guest user percentage.
        /// </summary>
        /// <param name="cancellationToken">Used as a means of cancelling the current operation.</param>
        private async Task UpdateTotalUniqueGuestUsersPercent(CancellationToken cancellationToken)
        {
            // Same stepping scheme as UpdateTotalUniqueUsers, applied to the guest percentage: one
            // unit per 1 ms pass, target re-read each pass, cancellation checked before each step.
            if (_totalUniqueGuestUsersPercent == _analyticsReportModel.TotalUniqueGuestUsersPercent)
            {
                return;
            }
            else if (_totalUniqueGuestUsersPercent < _analyticsReportModel.TotalUniqueGuestUsersPercent)
            {
                while (_totalUniqueGuestUsersPercent < _analyticsReportModel.TotalUniqueGuestUsersPercent)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(1));
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    TotalUniqueGuestUsersPercent += 1;
                }
            }
            else
            {
                while (_totalUniqueGuestUsersPercent > _analyticsReportModel.TotalUniqueGuestUsersPercent)
                {
                    await Task.Delay(TimeSpan.FromMilliseconds(1));
                    if (cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    TotalUniqueGuestUsersPercent -= 1;
                }
            }
        }

        #endregion
    }
}
