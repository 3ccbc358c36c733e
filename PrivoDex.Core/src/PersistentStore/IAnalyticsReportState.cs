/*
 * A stored analytics report together with the time it was last updated.
 */
using System;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.PersistentStore
{
    public interface IAnalyticsReportState
    {
        DateTime LastUpdated { get; set; }

        AnalyticsReportDTO AnalyticsReport { get; set; }
    }
}
