/*
 * Declares admin operations on channels: creating one, optionally under a parent channel and with
 * an icon source, and updating, deleting and listing channels. It also declares reading or
 * replacing per-user channel permissions. Every call takes a CancellationToken, and delete and
 * permission updates report a bool.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Services
{
    public interface IAdminChannelFeedService
    {
        Task<AdminChannel> CreateChannel(Guid? parentChannelId, Guid? channelIconSourceId, string channelName, int channelOrderIndex, CancellationToken cancellationToken);

        Task<AdminChannel> UpdateChannel(AdminChannel channel, CancellationToken cancellationToken);

        Task<bool> DeleteChannel(AdminChannel channel, CancellationToken cancellationToken);

        Task<IEnumerable<AdminChannel>> GetAllChannels(CancellationToken cancellationToken);

        Task<IEnumerable<AdminChannelPermission>> GetChannelPermissions(AdminChannel channel, IEnumerable<User> users, CancellationToken cancellationToken);

        Task<bool> UpdateChannelPermissions(AdminChannel channel, IEnumerable<AdminChannelPermission> permissions, CancellationToken cancellationToken);
    }
}
