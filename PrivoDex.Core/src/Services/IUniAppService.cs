/*
 * Declares uni-app reads: the accounts the user can switch to, the uni-app's channels for a push
 * channel id, and feed items across a channel list.
 */
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Services
{
    public interface IUniAppService
    {
        Task<IEnumerable<IAccount>> GetAccounts(CancellationToken cancellationToken);

        Task<List<Channel>> GetUniAppChannels(string pushNotificationChannelId, CancellationToken cancellationToken);

        Task<ChannelFeedSearchResult> GetUniAppChannelFeedItems(List<Channel> channels, CancellationToken cancellationToken);
    }
}
