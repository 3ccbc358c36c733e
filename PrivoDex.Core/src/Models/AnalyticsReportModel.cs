/*
 * Holds one analytics report as bindable values and chart entry arrays, filled from a stored
 * AnalyticsReportDTO. Apart from the public RecentActiveUsersTimescaleDays setter, values change
 * only in RestoreFromState. It assigns each scalar through setters that notify only on change. It
 * also builds Microcharts entries for a per-point active-users chart and a two-entry registered
 * versus guest chart. Each chart array is replaced, with a notification, only when its entries
 * differ from the current ones. Remote configuration supplies the starting report colour and the
 * gray used for registered users.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Services.Interfaces.Providers;
using Microcharts;
using MvvmCross.ViewModels;
using Realms;
using SkiaSharp;
using Xamarin.Essentials;
using ColorExtensions = PrivoDex.Core.Extensions.ColorExtensions;

namespace PrivoDex.Core.Models
{
    public class AnalyticsReportModel
        : MvxNotifyPropertyChanged,
          IAnalyticsReportModel
    {
        private readonly ILogger _logger;
        private readonly IAppConfigManager _configManager;

        private DateTime _lastUpdated;
        /// <summary>
        /// Starts as the remote config's caption contrast colour until a restored report supplies
        /// its own.
        /// </summary>
        private Color _primaryReportColor;
        private int _totalContentViewsForPeriod;
        private int _totalUniqueGuestUsersPercent;
        private int _recentActiveUsers;
        private int _recentActiveUsersPercentChange;
        private int _recentActiveUsersChangeTendency;
        private int _recentActiveUsersTimescaleDays;

        public AnalyticsReportModel(IAppConfigManager configManager, ILogManager logManager)
        {
            _primaryReportColor = configManager.RemoteConfig.Colors.AppCaptionContrastColor;
            _configManager = configManager;
            _logger = logManager.GetLog(GetType().FullName);
        }

        /// <summary>
        /// Like every report property here, the setter returns early on an equal value, so
        /// restoring identical state raises no PropertyChanged.
        /// </summary>
        public DateTime LastUpdated
        {
            get => _lastUpdated;
            private set
            {
                if (_lastUpdated == value)
                    return;

                _lastUpdated = value;
                RaisePropertyChanged(nameof(LastUpdated));
            }
        }

        public Color PrimaryReportColor
        {
            get => _primaryReportColor;
            private set
            {
                if (_primaryReportColor.Equals(value))
                    return;

                _primaryReportColor = value;
                RaisePropertyChanged(nameof(PrimaryReportColor));
            }
        }


        public int TotalContentViewsForPeriod
        {
            get => _totalContentViewsForPeriod;
            private set
            {
                if (_totalContentViewsForPeriod == value)
                    return;

                _totalContentViewsForPeriod = value;
                RaisePropertyChanged(nameof(TotalContentViewsForPeriod));
            }
        }


        public int TotalUniqueGuestUsersPercent
        {
            get => _totalUniqueGuestUsersPercent;
            private set
            {
                if (_totalUniqueGuestUsersPercent == value)
                    return;

                _totalUniqueGuestUsersPercent = value;
                RaisePropertyChanged(nameof(TotalUniqueGuestUsersPercent));
            }
        }


        public int RecentActiveUsers
        {
            get => _recentActiveUsers;
            private set
            {
                if (_recentActiveUsers == value)
                    return;

                _recentActiveUsers = value;
                RaisePropertyChanged(nameof(RecentActiveUsers));
            }
        }


        public int RecentActiveUsersPercentChange
        {
            get => _recentActiveUsersPercentChange;
            private set
            {
                if (_recentActiveUsersPercentChange == value)
                    return;

                _recentActiveUsersPercentChange = value;
                RaisePropertyChanged(nameof(RecentActiveUsersPercentChange));
            }
        }


        public int RecentActiveUsersChangeTendency
        {
            get => _recentActiveUsersChangeTendency;
            private set
            {
                if (_recentActiveUsersChangeTendency == value)
                    return;

                _recentActiveUsersChangeTendency = value;
                RaisePropertyChanged(nameof(RecentActiveUsersChangeTendency));
            }
        }


        /// <summary>
        /// Unlike the other report values this one has a public setter; RestoreFromState sets it to
        /// the number of active-user chart entries.
        /// </summary>
        public int RecentActiveUsersTimescaleDays
        {
            get => _recentActiveUsersTimescaleDays;
            set
            {
                if (_recentActiveUsersTimescaleDays == value)
                    return;

                _recentActiveUsersTimescaleDays = value;
                RaisePropertyChanged(nameof(RecentActiveUsersTimescaleDays));
            }
        }


        /// <summary>
        /// Starts empty so the first comparison in RestoreFromState sees any non-empty data as a
        /// change.
        /// </summary>
        public ChartEntry[] RecentActiveUsersChartData { get; private set; } = Array.Empty<ChartEntry>();


        public ChartEntry[] RegisteredUsersChartData { get; private set; } = Array.Empty<ChartEntry>();

        public void RestoreFromState(AnalyticsReportDTO state, DateTime lastUpdated)
        {
            // A null state leaves every value, including LastUpdated, as it was.
            if (state == null)
                return;

            try
            {
                // LastUpdated comes from the caller, not the DTO; values are assigned in order, so
                // a failure further down leaves the earlier ones already updated.
                LastUpdated = lastUpdated;
                // The same hex string feeds both this System.Drawing colour and the SKColor.Parse
                // calls for the chart entries.
                PrimaryReportColor = ColorConverters.FromHex(state.PrimaryReportColor);
                TotalContentViewsForPeriod = state.TotalContentViewsForPeriod;
                TotalUniqueGuestUsersPercent = state.TotalUniqueGuestUsersPercent;
                RecentActiveUsers = state.RecentActiveUsers;
                RecentActiveUsersPercentChange = state.RecentActiveUsersPercentChange;
                RecentActiveUsersChangeTendency =  state.RecentActiveUsersChangeTendency;

                // One entry per DTO point, with the title as its label and a single space as
                // ValueLabel instead of the number.
                var recentActiveUsersData = state.RecentActiveUsersChartData.Select(entry => new ChartEntry(entry.EntryValue)
                                                                                        {
                                                                                            Label = entry.EntryTitle.ToString(),
                                                                                            ValueLabel = " ",
                                                                                            Color = SKColor.Parse(state.PrimaryReportColor)
                                                                                        })
                                                 .ToArray();

                // E.g. seven data points give 7.
                RecentActiveUsersTimescaleDays = recentActiveUsersData.Count();

                // Arrays are compared entry by entry on label, value and colour; only a difference
                // replaces the array, and the explicit notification is needed because the
                // auto-property setter raises none.
                if (!RecentActiveUsersChartData.SequenceEqual(recentActiveUsersData, new ChartEntryEqualityComparer()))
                {
                    RecentActiveUsersTimescaleDays = recentActiveUsersData.Count();
                    RecentActiveUsersChartData = recentActiveUsersData;
                    RaisePropertyChanged(nameof(RecentActiveUsersChartData));
                }

                // Two entries: registered users in the config's gray, converted to hex and parsed
                // back to an SKColor, then guest users in the report colour; both labels are a
                // space and the counts go in ValueLabel.
                var registeredUsersChartData = new[]
                                               {
                                                   new ChartEntry(state.TotalUniqueRegisteredUsers)
                                                   {
                                                       Label = " ",
                                                       ValueLabel = state.TotalUniqueRegisteredUsers.ToString(),
                                                       Color = SKColor.Parse(ColorExtensions.ToHexString(_configManager.RemoteConfig.Colors.AppGrayColor))
                                                   },
                                                   new ChartEntry(state.TotalUniqueGuestUsers)
                                                   {
                                                       Label = " ",
                                                       ValueLabel = state.TotalUniqueGuestUsers.ToString(),
                                                       Color = SKColor.Parse(state.PrimaryReportColor)
                                                   }
                                               };

                if (!RegisteredUsersChartData.SequenceEqual(registeredUsersChartData, new ChartEntryEqualityComparer()))
                {
                    RegisteredUsersChartData = registeredUsersChartData;
                    RaisePropertyChanged(nameof(RegisteredUsersChartData));
                }
            }
            catch (Exception e)
            {
                // Any failure, such as a hex string that does not parse or a missing chart list,
                // ends the restore here and is only logged at debug level.
                _logger.Debug($"Unable to restore analytics report from state: {e.Message}");
            }
        }

        /// <summary>
        /// Used only with SequenceEqual, which calls Equals and never GetHashCode; ValueLabel is
        /// not compared.
        /// </summary>
        private class ChartEntryEqualityComparer : IEqualityComparer<ChartEntry>
        {
            public bool Equals(ChartEntry x, ChartEntry y)
            {
                return x.Label == y.Label && x.Value == y.Value && x.Color == y.Color;
            }

            public int GetHashCode(ChartEntry obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
