// Stand-in for the Realm .NET SDK: Realms.Schema.RealmSchema (registration of the default types).
using System;
using System.Collections.Generic;

namespace Realms.Schema
{
    public class RealmSchema
    {
        private static readonly List<Type> Defaults = new List<Type>();

        public static void AddDefaultTypes(IEnumerable<Type> types)
        {
            if (types == null) throw new ArgumentNullException(nameof(types));
            lock (Defaults)
            {
                foreach (var type in types)
                {
                    if (type == null || !typeof(RealmObject).IsAssignableFrom(type))
                        throw new ArgumentException($"{type} does not derive from RealmObject.", nameof(types));
                    // Only records types; tables here form on first use, unlike Realm's default
                    // schema.
                    if (!Defaults.Contains(type)) Defaults.Add(type);
                }
            }
        }
    }
}
