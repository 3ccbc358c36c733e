/*
 * Sorts accounts by Name. Null accounts are placed before any non-null account, and two nulls
 * compare equal.
 */
using System;
using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Comparers
{
    public class AccountComparer : IComparer<IAccount>
    {
        public int Compare(IAccount x, IAccount y)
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

            // Delegates to Name's own CompareTo, so the ordering follows that type's comparison
            // rules.
            return x.Name.CompareTo(y.Name);
        }
    }
}
