/*
 * A bindable analytics report: content view and guest user totals, recent active users with
 * percent change, tendency and timescale in days, Microcharts chart entries, a System.Drawing
 * colour and LastUpdated. RestoreFromState fills the report from an AnalyticsReportDTO and the
 * time that state was last updated.
 */
using System;
using System.Drawing;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.Models
{
    public interface IAnalyticsReportModel : MvvmCross.ViewModels.IMvxNotifyPropertyChanged
    {
        DateTime LastUpdated { get; }
        Color PrimaryReportColor { get; }
        int TotalContentViewsForPeriod { get; }
        int TotalUniqueGuestUsersPercent { get; }
        int RecentActiveUsers { get; }
        int RecentActiveUsersPercentChange { get; }
        int RecentActiveUsersChangeTendency { get; }
        int RecentActiveUsersTimescaleDays { get; }

        Microcharts.ChartEntry[] RecentActiveUsersChartData { get; }
        Microcharts.ChartEntry[] RegisteredUsersChartData { get; }

        void RestoreFromState(AnalyticsReportDTO state, DateTime lastUpdated);
    }
}
