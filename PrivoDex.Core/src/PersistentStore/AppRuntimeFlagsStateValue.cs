using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// アプリ実行状態フラグ状態の保存値
    /// </summary>
    class AppRuntimeFlagsStateValue : IAppRuntimeFlagsState
    {
        /// <summary>
        /// 初回プッシュ通知設定が必要かどうか
        /// </summary>
        public bool IsInitialPushNotificationsSetupRequired { get; set; }
    }
}
