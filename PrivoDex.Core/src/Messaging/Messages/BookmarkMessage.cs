/*
 * Pairs a bookmark action with the feed item it applies to, so one message type covers each
 * BookmarkAction value.
 */
using PrivoDex.Core.Models.ValueObjects;
using System;

namespace PrivoDex.Core.Messaging.Messages
{
    public class BookmarkMessage
    {
        public BookmarkMessage(BookmarkAction action, ChannelFeedItem item)
        {
            Action = action;
            Item = item;
        }

        public BookmarkAction Action { get; }

        public ChannelFeedItem Item { get; }
    }
}
