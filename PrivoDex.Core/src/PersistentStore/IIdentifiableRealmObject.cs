/*
 * A stored object identified by a string Id rather than a Guid.
 */
namespace PrivoDex.Core.PersistentStore
{
    public interface IIdentifiableRealmObject
    {
        string Id { get; }
    }
}
