/*
 * Sorts ordered objects by OrderIndex in ascending order.
 */
using System.Collections.Generic;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.Comparers
{
    public class OrderedObjectComparer<TOrderedObject> : IComparer<TOrderedObject>
        where TOrderedObject : IOrderedObject
    {
        public int Compare(TOrderedObject x, TOrderedObject y)
        {
            // Returns only -1, 0 or 1. For example, OrderIndex 5 against 3 takes the greater-than
            // branch and returns 1.
            if (x.OrderIndex == y.OrderIndex)
            {
                return 0;
            }

            if (x.OrderIndex > y.OrderIndex)
            {
                return 1;
            }

            return -1;
        }
    }
}
