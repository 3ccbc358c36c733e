/*
 * Declares opting into and out of push notifications for one channel, each reporting a bool.
 */
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Services
{
    public interface IChannelNotificationsService
    {
        Task<bool> OptInForChannelPushNotifications(Channel channel, CancellationToken cancellationToken);

        Task<bool> OptOutForChannelPushNotifications(Channel channel, CancellationToken cancellationToken);
    }
}
