// Stand-in for the Realm .NET SDK: RealmObject, the base of persisted entity classes.
// Entities are plain classes; a managed object is the very instance kept by the store.
namespace Realms
{
    public abstract class RealmObject
    {
        internal RealmStore Store;

        internal bool WasRemoved;
    }
}
