using Realms;

namespace PrivoDex.Core.PersistentStore
{
    /// <summary>
    /// Realm対応用のAccountEntityクラス
    /// </summary>
    [Preserve(AllMembers = true)]
    public class AccountEntity : RealmObject, IIdentifiableRealmObject
    {
        #region プロパティ

        /// <summary>
        /// Idプロパティ
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// SubDomainプロパティ
        /// </summary>
        [Preserve]
        public string SubDomain { get; set; }

        /// <summary>
        /// Nameプロパティ
        /// </summary>
        [Preserve]
        public string Name { get; set; }

        /// <summary>
        /// Descriptionプロパティ
        /// </summary>
        [Preserve]
        public string Description { get; set; }

        /// <summary>
        /// IconUrlプロパティ
        /// </summary>
        [Preserve]
        public string IconUrl { get; set; }

        /// <summary>
        /// PrimaryColorHexプロパティ
        /// </summary>
        [Preserve]
        public string PrimaryColorHex { get; set; }

        /// <summary>
        /// PrimaryContrastColorHexプロパティ
        /// </summary>
        [Preserve]
        public string PrimaryContrastColorHex { get; set; }

        /// <summary>
        /// IsHomeAccountプロパティ
        /// </summary>
        [Preserve]
        public bool IsHomeAccount { get; set; }
        #endregion // プロパティ
    }
}
