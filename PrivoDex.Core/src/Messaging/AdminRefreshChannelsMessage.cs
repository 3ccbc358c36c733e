/*
 * Empty message class: an instance carries no data, only its type.
 */
namespace PrivoDex.Core.Messaging
{
    public class AdminRefreshChannelsMessage
    {
    }
}
