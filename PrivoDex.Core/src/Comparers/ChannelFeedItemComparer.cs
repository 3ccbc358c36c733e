/*
 * Treats two feed items as the same only when both their Id and their ChannelId match, so items
 * are matched per channel rather than by Id alone.
 */
using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Comparers
{
    internal class ChannelFeedItemComparer : IEqualityComparer<ChannelFeedItem>
    {
        public bool Equals(ChannelFeedItem x, ChannelFeedItem y)
        {
            if (ReferenceEquals(x, y))
                return true;
            if (ReferenceEquals(x, null) || ReferenceEquals(y, null))
                return false;

            // Two items with equal Id but different ChannelId are not equal.
            return x.Id == y.Id &&
                   x.ChannelId == y.ChannelId;
        }

        public int GetHashCode(ChannelFeedItem obj)
        {
            if (ReferenceEquals(obj, null)) return 0;

            var hashChannelId = obj.ChannelId.GetHashCode();
            var hashId = obj.Id.GetHashCode();

            // XOR of the two hashes. Equal items share both values, so they always get the same
            // hash, as Equals requires.
            return hashChannelId ^ hashId;
        }
    }
}
