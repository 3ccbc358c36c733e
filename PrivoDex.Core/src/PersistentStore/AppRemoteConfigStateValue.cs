using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;
using System;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// リモートコンフィグ情報状態の保存値
    /// </summary>
    class AppRemoteConfigStateValue : IAppRemoteConfigState
    {
        /// <summary>
        /// 最終更新日を取得／設定します
        /// </summary>
        public DateTime LastUpdated { get; set; }

        /// <summary>
        /// リモートコンフィグ情報を取得／設定します
        /// </summary>
        public AppRemoteConfigDTO AppRemoteConfig { get; set; }
    }
}
