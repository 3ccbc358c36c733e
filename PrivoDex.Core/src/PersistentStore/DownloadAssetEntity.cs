/*
 * Realm row for one asset of a download manifest, with its status kept as the enum's name.
 * DownloadManifestId is indexed, which speeds queries filtered on it.
 */
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    [Preserve(AllMembers = true)]
    public class DownloadAssetEntity : RealmObject, IIdentifiableRealmObject
    {
        [Preserve]
        [PrimaryKey]
        public string Id { get; set; }

        [Preserve]
        public string AssetUrl { get; set; }

        [Preserve]
        public string LocalRelativePath { get; set; }

        [Preserve]
        [Indexed]
        public string DownloadManifestId { get; set; }

        [Preserve]
        public string DownloadStatus { get; set; }
    }
}
