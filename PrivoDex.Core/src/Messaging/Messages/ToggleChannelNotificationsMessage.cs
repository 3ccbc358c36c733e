/*
 * Pairs a target channel with the action for its notifications, so one message type covers each
 * ToggleChannelNotificationsAction value.
 */
using PrivoDex.Core.Models.ValueObjects;
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class ToggleChannelNotificationsMessage
    {
        public ToggleChannelNotificationsMessage(Channel target, ToggleChannelNotificationsAction action)
        {
            Target = target;
            Action = action;
        }

        public Channel Target { get; }
        public ToggleChannelNotificationsAction Action { get; }
    }
}
