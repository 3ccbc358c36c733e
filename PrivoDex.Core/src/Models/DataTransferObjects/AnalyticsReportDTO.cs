/*
 * Summary figures for an analytics report: view and user counts, percentages and tendency values,
 * a colour string and chart points.
 */
using System.Collections.Generic;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class AnalyticsReportDTO
    {
        public string PrimaryReportColor { get; set; }

        public int TotalContentViewsForPeriod { get; set; }

        public int TotalUniqueRegisteredUsers { get; set; }

        public int TotalUniqueGuestUsers { get; set; }

        public int TotalUniqueGuestUsersPercent { get; set; }

        public int RecentActiveUsers { get; set; }

        public int RecentActiveUsersPercentChange { get; set; }

        public int RecentActiveUsersChangeTendency { get; set; }

        /// <summary>
        /// No list is created here, so this stays null until it is set.
        /// </summary>
        public List<AnalyticsReportChartDataDTO> RecentActiveUsersChartData { get; set; }
    }
}
