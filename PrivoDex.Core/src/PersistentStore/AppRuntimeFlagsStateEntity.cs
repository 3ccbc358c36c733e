using Realms;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// アプリ実行状態フラグ状態データクラスの保存モデル
    /// </summary>
    [Preserve(AllMembers = true)]
    class AppRuntimeFlagsStateEntity : RealmObject, IStateDataRealmObject
    {
        /// <summary>
        /// 主キーを取得／設定します
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string Key { get; set; }

        /// <summary>
        /// 初回プッシュ通知設定が必要かどうか
        /// </summary>
        [Preserve]
        public bool IsInitialPushNotificationsSetupRequired { get; set; }
    }
}
