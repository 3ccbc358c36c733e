/*
 * Builds one permission entry per user for a single admin channel, and converts entries back into
 * DTOs. A user with no matching DTO gets a default permission built only from the channel and
 * user. A user with a matching DTO gets that DTO's id and its view and publish flags. In both
 * cases the entry records whether the user created the channel.
 */
using System.Collections.Generic;
using System.Linq;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Models.Translators
{
    public static class AdminChannelPermissionDTOTranslator
    {
        public static IEnumerable<AdminChannelPermission> Translate(IEnumerable<AdminChannelPermissionDTO> dtos, IEnumerable<User> users, AdminChannel channel)
        {
            var allChannelPermissions = new List<AdminChannelPermission>();
            foreach (var user in users)
            {
                // Matches on user id. If several DTOs share a user, only the first is used; DTOs
                // for users not in the list are ignored.
                var dto = dtos.FirstOrDefault(p => p.UserId.Equals(user.Id));
                // The user who created the channel is flagged as its admin.
                var isAdminUser = channel.CreatedBy.Equals(user.Id);
                if (dto == null)
                {
                    var defaultChannelPermission = new AdminChannelPermission(channel.Id, user, isAdminUser);
                    allChannelPermissions.Add(defaultChannelPermission);    
                }
                else
                {
                    var channelPermission = new AdminChannelPermission(dto.Id, channel.Id, user, isAdminUser)
                    {
                        UserCanView = dto.UserCanView,
                        UserCanPublish = dto.UserCanPublish
                    };
                    allChannelPermissions.Add(channelPermission);
                }
            }

            return allChannelPermissions;
        }

        public static IEnumerable<AdminChannelPermissionDTO> TranslateBack(IEnumerable<AdminChannelPermission> permissions)
        {
            // ToList builds the DTO list immediately instead of deferring the projection.
            return permissions.Select(p => new AdminChannelPermissionDTO
            {
                Id = p.Id,
                ChannelId = p.ChannelId,
                UserId = p.User.Id,
                UserCanView = p.UserCanView,
                UserCanPublish = p.UserCanPublish
            }).ToList();
        }
    }
}
