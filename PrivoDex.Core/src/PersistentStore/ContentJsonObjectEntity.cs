/*
 * Realm row for a piece of content's JSON, keyed by the Guid string, with a flag for whether its
 * assets finished downloading.
 */
using Realms;
namespace PrivoDex.Core.PersistentStore
{
    [Preserve(AllMembers = true)]
    public class ContentJsonObjectEntity : RealmObject, IIdentifiableRealmObject
    {
        [Preserve]
        [PrimaryKey]
        public string Id { get; set; }

        [Preserve]
        public string DetailJson { get; set; }

        [Preserve]
        public bool IsAssetDownloadComplete { get; set; }
    }
}
