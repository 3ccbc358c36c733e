// Stand-in for the Realm .NET SDK: RealmObject, the base of persisted entity classes.
// Entities are plain classes; a managed object is the very instance kept by the store.
namespace Realms
{
    public abstract class RealmObject
    {
        internal RealmStore Store;

        /// <summary>True while the object is kept by a store (after Add, until Remove).</summary>
        public bool IsManaged => Store != null;

        /// <summary>False once a managed object has been removed; unmanaged objects are always valid.</summary>
        public bool IsValid => Store != null || !WasRemoved;

        internal bool WasRemoved;
    }
}
