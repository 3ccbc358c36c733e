/*
 * Converts between the Channel model and its Realm record ChannelEntity. Guid ids are stored as
 * strings and parsed back on read. A null or empty stored id becomes Guid.Empty, and all other
 * fields are copied one to one.
 */
using PrivoDex.Core.Models.ValueObjects;
using Realms;
using System;

namespace PrivoDex.Core.PersistentStore
{
    public class ChannelRealmStore : PersistentStoreBase<Channel, ChannelEntity>
    {
        protected override Channel Translate(ChannelEntity entity)
        {
            // The channel Id must be a valid Guid string; new Guid throws otherwise. AccountId is
            // allowed to be empty.
            var channelId = new Guid(entity.Id);
            var accountId = Guid.Empty;

            if (!String.IsNullOrEmpty(entity.AccountId))
                accountId = new Guid(entity.AccountId);

            var result = new Channel(
                channelId,
                accountId,
                entity.Name,
                entity.Description,
                entity.IconUrl,
                entity.HyperlinkUrl,
                entity.UserCanPublish,
                entity.UserCanPriorityPublish,
                entity.HasEnabledPushNotifications,
                entity.OrderIndex,
                entity.IsUniAppChannel
            )
            {
                HasSubChannels = entity.HasSubChannels
            };

            // Optional links read as Guid.Empty when blank. A stored Guid.Empty string also parses
            // back to Guid.Empty, so the round trip keeps the value.
            result.ParentChannelId = !String.IsNullOrEmpty(entity.ParentChannelId) ? new Guid(entity.ParentChannelId) : Guid.Empty;
            result.SingleRelatedContentItemId = !String.IsNullOrEmpty(entity.SingleRelatedContentItemId) ? new Guid(entity.SingleRelatedContentItemId) : Guid.Empty;
            result.HasPublishedContent = entity.HasPublishedContent;
            result.LevelIndex = entity.LevelIndex;

            return result;
        }

        protected override bool CreateEntity(Realm realm, Channel item, Boolean update)
        {
            // Every Guid is written with ToString, so these fields are never empty strings on
            // records created here.
            var channelEntity = new ChannelEntity
            {
                Id = item.Id.ToString(),
                AccountId = item.AccountId.ToString(),
                SingleRelatedContentItemId = item.SingleRelatedContentItemId.ToString(),
                Description = item.Description,
                IconUrl = item.IconUrl,
                HyperlinkUrl = item.HyperlinkUrl,
                Name = item.Name,
                HasSubChannels = item.HasSubChannels,
                ParentChannelId = item.ParentChannelId.ToString(),
                UserCanPublish = item.UserCanPublish,
                UserCanPriorityPublish = item.UserCanPriorityPublish,
                HasEnabledPushNotifications = item.HasEnabledPushNotifications,
                HasPublishedContent = item.HasPublishedContent,
                OrderIndex = item.OrderIndex,
                LevelIndex = item.LevelIndex,
                IsUniAppChannel = item.IsUniAppChannel,
            };

            // With update true, an existing channel with the same Id is replaced in place. Feed
            // items linked to it then see the new field values.
            realm.Add(channelEntity, update);

            return true;
        }
    }
}
