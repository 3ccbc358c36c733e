/*
 * Persists the analytics report state through the state-data base, passing it the entity type's
 * name and a log manager. Translate stores the report as JSON and the timestamp in local time.
 * TranslateBack reverses both steps, and CreateDefaultState supplies an empty value.
 */
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using Newtonsoft.Json;
using System;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// 分析レポート情報データクラスのLocalDB永続化クラス
    /// </summary>
    class AnalyticsReportStateRealmStore : StateDataRealmStoreBase<IAnalyticsReportState, AnalyticsReportStateEntity>
    {
        public AnalyticsReportStateRealmStore(ILogManager logManager)
            : base(nameof(AnalyticsReportStateEntity), logManager)
        {
        }

        /// <summary>
        /// Key is not set in this method.
        /// </summary>
        protected override AnalyticsReportStateEntity Translate(IAnalyticsReportState item)
        {
            return new AnalyticsReportStateEntity
            {
                LastUpdated = item.LastUpdated.ToLocalTime(),
                AnalyticsReportJson = JsonConvert.SerializeObject(item.AnalyticsReport),
            };
        }

        /// <summary>
        /// DateTimeOffset.DateTime has Kind Unspecified, so a stored 09:00+09:00 comes back as
        /// 00:00 holding UTC but not marked as UTC.
        /// </summary>
        protected override IAnalyticsReportState TranslateBack(AnalyticsReportStateEntity entity)
        {
            return new AnalyticsReportStateValue
            {
                LastUpdated = entity.LastUpdated.ToUniversalTime().DateTime,
                AnalyticsReport = JsonConvert.DeserializeObject<AnalyticsReportDTO>(entity.AnalyticsReportJson)
            };
        }

        /// <summary>
        /// Both fields keep their defaults: the report is null and LastUpdated is
        /// DateTime.MinValue.
        /// </summary>
        protected override IAnalyticsReportState CreateDefaultState()
        {
            return new AnalyticsReportStateValue();
        }
    }
}
