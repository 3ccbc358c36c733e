using System;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// Realm相対用のAccountAppDeviceEntityクラス
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AccountAppDeviceEntity : RealmObject, IIdentifiableRealmObject
    {
        #region プロパティ

        /// <summary>
        /// Idプロパティ
        /// </summary>
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// AppDeviceIdプロパティ
        /// </summary>
        [Preserve]
        public string AppDeviceId { get; set; }

        /// <summary>
        /// AccountIdプロパティ
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string AccountId { get; set; }

        /// <summary>
        /// LastUpdatedプロパティ
        /// </summary>
        [Preserve]
        public DateTimeOffset LastUpdated { get; set; }
        #endregion // プロパティ
    }
}
