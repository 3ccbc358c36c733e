/*
 * An enum for opting a channel's notifications in or out.
 */
namespace PrivoDex.Core.Messaging.Messages
{
    public enum ToggleChannelNotificationsAction
    {
        OptIn,
        OptOut,
        Enable = OptIn,
        Disable = OptOut
    }
}
