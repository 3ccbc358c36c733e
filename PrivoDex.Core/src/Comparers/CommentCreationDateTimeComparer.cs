/*
 * Orders comments oldest first by PostedAt, and sorts null comments ahead of all others.
 */
using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Comparers
{
    internal class CommentCreationDateTimeComparer : IComparer<Comment>
    {
        public int Compare(Comment x, Comment y)
        {
            if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
                return 0;
            if (ReferenceEquals(x, null))
                return -1;
            if (ReferenceEquals(y, null))
                return 1;

            // Equal PostedAt values return 0, so the relative order of comments posted at the same
            // time depends on the sort algorithm used.
            return x.PostedAt.CompareTo(y.PostedAt);
        }
    }
}
