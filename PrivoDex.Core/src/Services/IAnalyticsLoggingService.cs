/*
 * Declares fetching the analytics report, with an optional cancellation token, and logging one
 * analytics data model, reporting a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.Services
{
    public interface IAnalyticsLoggingService
    {
        Task<AnalyticsReportDTO> GetAnalyticsReport(CancellationToken cancellationToken = default);

        Task<bool> LogAnalyticsData(AnalyticsDataModelDTO analyticsData);
    }
}
