/*
 * Persists one channel feed item in Realm using only storable types: ids as strings, times as
 * DateTimeOffset and the offline state as text. ChannelFeedItemRealmStore writes these records in
 * CreateEntity and turns them back into ChannelFeedItem models in Translate.
 */
using Realms;
using System;

namespace PrivoDex.Core.PersistentStore
{
    public class ChannelFeedItemEntity : RealmObject, IIdentifiableRealmObject
    {
        /// <summary>
        /// Holds the item's Guid as a string, and Realm keys records on it. Adding with update set
        /// replaces the record with the same Id.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        public string AccountId { get; set; }

        /// <summary>
        /// Link to the stored channel record. Translate returns null for an item whose channel is
        /// missing.
        /// </summary>
        public ChannelEntity Channel { get; set; }

        public string Title { get; set; }

        public string ThumbnailUrl { get; set; }

        public DateTimeOffset Timestamp { get; set; }

        public bool HasPlayableMedia { get; set; }

        public int TotalPlayableMediaDuration { get; set; }

        public DateTimeOffset UpdatedDate { get; set; }

        public bool IsViewed { get; set; }

        /// <summary>
        /// Name of a ChannelFeedItemOfflineState value. Translate reads it back with Enum.Parse, so
        /// any other text makes loading throw.
        /// </summary>
        public string OfflineState { get; set; }

        public bool IsHighPriority { get; set; }

        public DateTimeOffset Viewed { get; set; }

        public string PromotedImageUrl { get; set; }

        public bool IsUpdated { get; set; }

        public string AuthorUserId { get; set; }

        public string AuthorName { get; set; }

        public string AuthorAvatarUrl { get; set; }

        public bool IsBookmarked { get; set; }

        public bool IsLiked { get; set; }

        public int LikeCount { get; set; }

        public int UnlikeCount { get; set; }

        public bool HasNewComment { get; set; }

        public int CommentCount { get; set; }

        public string AppShareCode { get; set; }

        public bool IsForcedPopup { get; set; }

        public bool HasPortraitThumbnail { get; set; }

        public double ThumbnailAspectRatio { get; set; }

        public bool PublishedWithNotification { get; set; }
    }
}
