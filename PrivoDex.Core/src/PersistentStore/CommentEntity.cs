/*
 * Realm schema for a stored comment, keyed by the string form of its Guid. Replies link directly
 * to a parent CommentEntity, and CommentRealmStore fills and reads these fields.
 */
using System;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    [Preserve(AllMembers = true)]
    public class CommentEntity : RealmObject, IIdentifiableRealmObject
    {
        [Preserve]
        [PrimaryKey]
        public string Id { get; set; }

        [Preserve]
        public string AccountId { get; set; }

        [Preserve]
        public string ChannelFeedItemId { get; set; }

        /// <summary>
        /// Null for a top-level comment.
        /// </summary>
        [Preserve]
        public CommentEntity ParentComment { get; set; }

        [Preserve]
        public string CommentText { get; set; }

        [Preserve]
        public DateTimeOffset PostedAt { get; set; }

        [Preserve]
        public string AuthorId { get; set; }

        [Preserve]
        public string AuthorFullName { get; set; }

        [Preserve]
        public string AuthorAvatarUrl { get; set; }
    }
}
