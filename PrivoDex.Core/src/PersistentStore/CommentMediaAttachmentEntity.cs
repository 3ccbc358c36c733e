/*
 * Realm schema for a media item attached to a comment. It holds a link to its CommentEntity rather
 * than the comment's id string, so the comment row must already exist.
 */
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    [Preserve(AllMembers = true)]
    public class CommentMediaAttachmentEntity : RealmObject, IIdentifiableRealmObject
    {
        [Preserve]
        [PrimaryKey]
        public string Id { get; set; }


        [Preserve]
        public string AccountId { get; set; }

        [Preserve]
        public CommentEntity Comment { get; set; }

        [Preserve]
        public string MediaType { get; set; }

        [Preserve]
        public string ThumbnailUrl { get; set; }

        [Preserve]
        public string SourceUrl { get; set; }
    }
}
