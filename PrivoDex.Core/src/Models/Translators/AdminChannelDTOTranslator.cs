/*
 * Flattens a tree of admin channel DTOs into one list of AdminChannel objects. Each node is
 * converted first, and then its children are translated recursively with that node's id as their
 * parent id. The root gets the parent id the caller passes, which is null by default.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models.Translators
{
    internal static class AdminChannelDTOTranslator
    {
        public static List<AdminChannel> Translate(AdminChannelDTO dto, Guid? parentChannelId = null)
        {
            // always add this dtos channel passed and reapeat the loop of this if it has child channels i.e recursive call
            var allChannels = new List<AdminChannel>();
            allChannels.Add(dto.ToChannelAdmin(parentChannelId));
            // Children follow their parent depth-first: a root R with children A (which has child
            // A1) and B yields R, A, A1, B.
            foreach (var childDto in dto.Channels)
            {
                var translatedChildAdmins = Translate(childDto, dto.Id);
                allChannels.AddRange(translatedChildAdmins);
            }
            return allChannels;
        }
        
        private static AdminChannel ToChannelAdmin(this AdminChannelDTO dto, Guid? parentChannelId = null)
        {
            return new AdminChannel(dto.Id, parentChannelId)
            {
                IconSourceId = dto.IconSource?.Id,
                IconUrl = dto.IconSource?.GetLargestThumbnail()?.Url,
                Name = dto.Name,
                OrderIndex = dto.OrderIndex,
                IsPublic = dto.IsPublic,
                IsSecure = dto.IsSecure,
                IsPrivate = dto.IsPublic != true && dto.IsSecure != true,
                HyperlinkUrl = dto.HyperlinkUrl,
                CreatedBy = dto.Created.By.Id
            };
        }
    }
}
