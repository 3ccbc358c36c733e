/*
 * Flattens a channel DTO tree into a list of Channel objects, tagging each with its parent id and
 * depth. The public entry starts at depth 0 with Guid.Empty as the root's parent. Each recursive
 * call passes the current channel's id and the depth plus one. For example, a root R with child C
 * and grandchild G yields R (level 0), C (level 1, parent R), G (level 2, parent C).
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models.Translators
{
    public static class ChannelDTOTranslator
    {
        public static List<Channel> Translate(ChannelDTO channelDTO, bool isUniAppChannel = false)
        {
            return Translate(channelDTO, Guid.Empty, 0, isUniAppChannel);
        }
        
        private static List<Channel> Translate(ChannelDTO channelDTO, Guid parentChannelId, int levelIndex, bool isUniAppChannel)
        {
            // always add this dtos channel passed and reapeat the loop of this if it has child channels i.e recursive call
            var allChannels = new List<Channel>();
            var channel = ToChannel(channelDTO, parentChannelId, levelIndex, isUniAppChannel);
            allChannels.Add(channel);
            foreach (var childDto in channelDTO.Channels)
            {
                var translatedChildChannels = Translate(childDto, channelDTO.Id, levelIndex + 1, isUniAppChannel);
                allChannels.AddRange(translatedChildChannels);
            }
            return allChannels;
        }
        
        private static Channel ToChannel(this ChannelDTO channelDTO, Guid parentChannelId, int levelIndex, bool isUniAppChannel)
        {
            // Uni-app channels all get the fixed order index 999 in place of the DTO's order
            // index.
            var orderIndex = isUniAppChannel ? 999 : channelDTO.OrderIndex;
            // The push-enabled argument is the negation of the device's opt-out flag.
            return new Channel(channelDTO.Id, channelDTO.AccountId, channelDTO.Name, channelDTO.Description, channelDTO.IconUrl, channelDTO.HyperlinkUrl, channelDTO.UserCanPublish, channelDTO.UserCanPriorityPublish, !channelDTO.DeviceOptedOutForPushNotifications, orderIndex, isUniAppChannel)
            {
                SingleRelatedContentItemId = channelDTO.SingleRelatedContentItemId,
                HasPublishedContent = channelDTO.HasPublishedContent,
                ParentChannelId = parentChannelId,
                HasSubChannels = channelDTO.Channels.Any(),
                LevelIndex = levelIndex,
            };
        }
    }
}
