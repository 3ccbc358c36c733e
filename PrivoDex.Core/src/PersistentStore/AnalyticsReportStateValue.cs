using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using System;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// 分析レポート情報状態の保存値
    /// </summary>
    class AnalyticsReportStateValue : IAnalyticsReportState
    {
        /// <summary>
        /// 最終更新日時を取得／設定します
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// 分析レポート情報を取得／設定します
        /// </summary>
        public AnalyticsReportDTO AnalyticsReport { get; set; }
    }
}
