// Stand-in for the Realm .NET SDK: the attributes entity classes carry (Realms namespace).
using System;

namespace Realms
{
    /// <summary>Marks the property whose value identifies an object; Add(obj, update: true) upserts on it.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PrimaryKeyAttribute : Attribute
    {
    }

    /// <summary>Accepted for compatibility; the in-memory store needs no index.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IndexedAttribute : Attribute
    {
    }

    /// <summary>The property is not persisted.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class IgnoredAttribute : Attribute
    {
    }

    /// <summary>Linker hint on the device; no effect here.</summary>
    [AttributeUsage(AttributeTargets.All)]
    public sealed class PreserveAttribute : Attribute
    {
        public bool AllMembers;

        public PreserveAttribute()
        {
        }
    }
}
