/*
 * Converts between the ChannelFeedItem model and its Realm record ChannelFeedItemEntity. Translate
 * rebuilds a model from a stored record, parsing string ids back to Guids and returning times as
 * UTC DateTime values. CreateEntity writes a model, first finding its already stored ChannelEntity
 * in the same Realm. A feed item therefore can only be saved after its channel has been saved
 * through ChannelRealmStore.
 */
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross;
using Realms;
using System;
using System.Linq;

namespace PrivoDex.Core.PersistentStore
{
    public class ChannelFeedItemRealmStore
        : PersistentStoreBase<ChannelFeedItem, ChannelFeedItemEntity>
    {
        /// <summary>
        /// Static logger, resolved from the MvvmCross IoC container when the type is first used.
        /// Resolution therefore needs ILogManager to be registered by then.
        /// </summary>
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog("/Library/TeamCity2/buildAgent/work/a8b8a4f0e781b25f/Core/PersistentStore/ChannelFeedItemRealmStore.cs");

        protected override ChannelFeedItem Translate(ChannelFeedItemEntity entity)
        {
            // A feed item without its channel cannot be built, so the record is skipped by
            // returning null rather than throwing.
            var channelEntity = entity.Channel;
            if (channelEntity == null)
            {
                Logger.Debug("Entity loaded with null channel.");
                return null;
            }

            // Despite the variable name, this is the feed item's own Id, not the channel's. new
            // Guid throws on text that is not a valid Guid.
            var channelId = new Guid(entity.Id);
            // A null or empty AccountId stays Guid.Empty instead of failing the Guid parse.
            var accountId = Guid.Empty;

            if (!String.IsNullOrEmpty(entity.AccountId))
                accountId = new Guid(entity.AccountId);

            var channelChannelId = new Guid(channelEntity.Id);
            var channelName = channelEntity.Name;
            var channelIconUrl = channelEntity.IconUrl;
            var title = entity.Title;
            var thumbnailUrl = entity.ThumbnailUrl;
            var hasPlayableMedia = entity.HasPlayableMedia;
            var totalPlayableMediaDuration = entity.TotalPlayableMediaDuration;
            // Stored times carry an offset. Converting to UTC and taking DateTime gives, for
            // example, 10:00+02:00 as 08:00 with no offset attached.
            var timestamp = entity.Timestamp.ToUniversalTime().DateTime;
            var isHighPriority = entity.IsHighPriority;
            var promotedImageUri = entity.PromotedImageUrl;
            var updatedDate = entity.UpdatedDate.ToUniversalTime().DateTime;
            var authorId = Guid.Empty;

            if (!String.IsNullOrEmpty(entity.AuthorUserId))
                authorId = new Guid(entity.AuthorUserId);

            var authorName = entity.AuthorName;
            var authorAvatarUri = entity.AuthorAvatarUrl;
            var appShareCode = entity.AppShareCode;
            var isForcedPopup = entity.IsForcedPopup;
            var publishedWithNotification = entity.PublishedWithNotification;
            var model = new ChannelFeedItem
                (
                    channelId,
                        accountId,
                        channelChannelId,
                        channelName,
                        channelIconUrl,
                        title,
                        thumbnailUrl,
                        hasPlayableMedia,
                        totalPlayableMediaDuration,
                        timestamp,
                        isHighPriority,
                        promotedImageUri,
                        updatedDate,
                        authorId,
                        authorName,
                        authorAvatarUri,
                        appShareCode,
                        isForcedPopup,
                        publishedWithNotification
                )
            {
                IsViewed = entity.IsViewed
            };

            model.Viewed = entity.Viewed.ToUniversalTime().DateTime;

            // Enum.Parse throws when OfflineState is null or names no enum member, which aborts
            // translation of this record.
            model.OfflineState =
                (ChannelFeedItemOfflineState)Enum.Parse(
                    typeof(ChannelFeedItemOfflineState), entity.OfflineState);

            model.IsUpdated = entity.IsUpdated;
            model.IsBookmarked = entity.IsBookmarked;
            model.IsLiked = entity.IsLiked;
            model.LikeCount = entity.LikeCount;
            model.UnlikeCount = entity.UnlikeCount;
            model.HasNewComment = entity.HasNewComment;
            model.CommentCount = entity.CommentCount;
            model.HasPortraitThumbnail = entity.HasPortraitThumbnail;
            model.ThumbnailAspectRatio = entity.ThumbnailAspectRatio;

            return model;
        }

        /// <summary>
        /// Returns false without writing anything when the item's channel is not in this Realm.
        /// Otherwise it adds or updates the record and returns true.
        /// </summary>
        protected override bool CreateEntity(Realm realm, ChannelFeedItem item, Boolean update)
        {
            ChannelEntity channelEntity = null;

            try
            {
                var channelEntityLocalId = item.ChannelId.ToString();
                // First throws when no channel matches. The catch turns that into a logged false
                // result, so no feed item is stored with a missing channel link.
                channelEntity = realm.All<ChannelEntity>().First(x => x.Id == channelEntityLocalId);
            }
            catch
            {
                Logger.Debug("ChannelEntity could not be found");
                return false;
            }

            // Times are stored in local time, which Translate converts back to UTC on read. Guid
            // fields are stored as their string form, which Translate parses back.
            var entity = new ChannelFeedItemEntity
            {
                Id = item.Id.ToString(),
                AccountId = item.AccountId.ToString(),
                Channel = channelEntity,
                HasPlayableMedia = item.HasPlayableMedia,
                UpdatedDate = item.UpdatedDate.ToLocalTime(),
                ThumbnailUrl = item.ThumbnailUrl,
                Timestamp = item.Timestamp.ToLocalTime(),
                Title = item.Title,
                TotalPlayableMediaDuration = item.TotalPlayableMediaDuration,
                IsViewed = item.IsViewed,
                Viewed = item.Viewed.ToLocalTime(),
                OfflineState = item.OfflineState.ToString() ?? ChannelFeedItemOfflineState.Unknown.ToString(),
                IsHighPriority = item.IsHighPriority,
                PromotedImageUrl = item.PromotedImageUrl,
                IsUpdated = item.IsUpdated,
                AuthorUserId = item.AuthorUserId.ToString(),
                AuthorName = item.AuthorName,
                AuthorAvatarUrl = item.AuthorAvatarUrl,
                IsBookmarked = item.IsBookmarked,
                IsLiked = item.IsLiked,
                LikeCount = item.LikeCount,
                UnlikeCount = item.UnlikeCount,
                HasNewComment = item.HasNewComment,
                CommentCount = item.CommentCount,
                AppShareCode = item.AppShareCode,
                IsForcedPopup = item.IsForcedPopup,
                HasPortraitThumbnail = item.HasPortraitThumbnail,
                ThumbnailAspectRatio = item.ThumbnailAspectRatio,
                PublishedWithNotification = item.PublishedWithNotification,
            };

            // When update is true, an existing record with the same Id is overwritten. When it is
            // false, Realm rejects a duplicate primary key.
            realm.Add(entity, update);

            return true;
        }
    }
}
