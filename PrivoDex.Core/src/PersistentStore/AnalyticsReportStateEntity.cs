using System;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// 分析レポート情報状態の保存モデル
    /// </summary>
    [Preserve(AllMembers = true)]
    class AnalyticsReportStateEntity : RealmObject, IStateDataRealmObject
    {
        /// <summary>
        /// 主キーを取得／設定します
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string Key { get; set; }

        /// <summary>
        /// 最終更新日を取得／設定します
        /// </summary>
        [Preserve]
        public DateTimeOffset LastUpdated { get; set; }

        /// <summary>
        /// 分析レポート情報のjsonを取得／設定します
        /// </summary>
        [Preserve]
        public string AnalyticsReportJson { get; set; }
    }
}
