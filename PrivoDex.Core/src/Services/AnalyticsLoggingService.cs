/*
 * Sends analytics data through the open-access web service and fetches an analytics report through
 * the secure web service; both services are created from the factory. Each method awaits its
 * service's readiness outside the try and then appends a fixed path to that service's ApiBaseUrl.
 * Failures are logged, at Debug level for the report and at Error level for sending, and are
 * turned into null or false.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.Services
{
    public class AnalyticsLoggingService : IAnalyticsLoggingService
    {
        private readonly ILogger _logger;
        private readonly ICoreWebService _openAccessWebService;
        private readonly ICoreWebService _secureWebService;

        public AnalyticsLoggingService(
            ILogManager logManager,
            ICoreWebServiceFactory coreWebServiceFactory)
        {
            _logger = logManager.GetLog();
            // Posting analytics goes through the open-access service. Only the report fetch uses
            // the secure one.
            _openAccessWebService = coreWebServiceFactory.CreateOpenAccessService(this, 1000);
            _secureWebService = coreWebServiceFactory.CreateSecureService(this, 1000);
        }

        public async Task<AnalyticsReportDTO> GetAnalyticsReport(CancellationToken cancellationToken)
        {
            await _secureWebService.WaitForServiceReady();

            try
            {
                // For example, the target becomes ApiBaseUrl followed by
                // "/analytics/account/mobileapp/v2".
                var target = _secureWebService.ApiBaseUrl + "/analytics/account/mobileapp/v2";

                return await _secureWebService.Get<AnalyticsReportDTO>(target, cancellationToken);
            }
            catch (Exception e)
            {
                _logger.Debug(e.Message);
            }
            return null;
        }

        /// <summary>
        /// This method takes no cancellation token, so a send cannot be cancelled by the caller
        /// once it has started.
        /// </summary>
        public async Task<bool> LogAnalyticsData(AnalyticsDataModelDTO analyticsData)
        {
            await _openAccessWebService.WaitForServiceReady();

            try
            {
                var target = _openAccessWebService.ApiBaseUrl + "/analytics";

                var result = await _openAccessWebService.Post(target, analyticsData);

                // Success means the POST returned a non-null, non-empty sequence. A null or empty
                // reply gives false.
                return result?.Any() ?? false;
            }
            catch (Exception e)
            {
                _logger.Error("Exception while sending analytics data, " + e.Message);
            }
            return false;
        }
    }
}
