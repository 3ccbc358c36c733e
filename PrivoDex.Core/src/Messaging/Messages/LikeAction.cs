/*
 * Two values of a like action: adding a like or removing it.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public enum LikeAction
    {
        Like,
        Unlike
    }
}
