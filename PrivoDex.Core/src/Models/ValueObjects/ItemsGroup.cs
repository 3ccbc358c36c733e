/*
 * Two list types that add a read-only Title to their items, one over the untyped ArrayList and one
 * over a typed List. Each has a parameterless constructor that leaves Title null.
 */
using System.Collections.Generic;

namespace PrivoDex.Core.Models.ValueObjects
{
    public class ItemsGroup : System.Collections.ArrayList
    {
        public ItemsGroup(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public ItemsGroup() : this(null)
        {
        }
    }

    public class ItemsGroup<TItem> : List<TItem>
    {
        public ItemsGroup(string title)
        {
            Title = title;
        }

        public string Title { get; }

        public ItemsGroup() : this(null)
        {
        }
    }
}
