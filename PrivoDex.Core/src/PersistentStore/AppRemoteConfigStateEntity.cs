using Realms;
using System;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// リモートコンフィグ情報状態の保存モデル
    /// </summary>
    [Preserve(AllMembers = true)]
    class AppRemoteConfigStateEntity : RealmObject, IStateDataRealmObject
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
        /// リモートコンフィグ情報のjsonを取得／設定します
        /// </summary>
        [Preserve]
        public string AppRemoteConfigJson { get; set; }
    }
}
