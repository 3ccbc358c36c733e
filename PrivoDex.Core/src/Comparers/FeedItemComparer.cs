/*
 * Orders feed items by UpdatedDate ascending, so the least recently updated item comes first. Null
 * items go before everything else.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Comparers
{
    public class FeedItemComparer : IComparer<IFeedItem>
    {
        public int Compare(IFeedItem x, IFeedItem y)
        {
            if (x == null && y == null)
            {
                return 0;
            }

            if (y == null)
            {
                return 1;
            }

            if (x == null)
            {
                return -1;
            }

            // Items with the same UpdatedDate compare as 0.
            return x.UpdatedDate.CompareTo(y.UpdatedDate);
        }
    }
}
