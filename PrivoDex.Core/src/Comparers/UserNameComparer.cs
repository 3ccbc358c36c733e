/*
 * Sorts users alphabetically by Name, ignoring case, with null users first.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Comparers
{
    public class UserNameComparer : IComparer<User>
    {
        public int Compare(User x, User y)
        {
            if (ReferenceEquals(x, null) && ReferenceEquals(y, null))
                return 0;
            if (ReferenceEquals(y, null))
                return 1;
            if (ReferenceEquals(x, null))
                return -1;

            // OrdinalIgnoreCase compares characters without culture rules. So "bob" and "BOB" give
            // 0, and "Adam" sorts before "bob".
            return string.Compare(x.Name, y.Name, StringComparison.OrdinalIgnoreCase);
        }
    }
}
