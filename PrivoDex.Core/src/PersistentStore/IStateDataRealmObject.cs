namespace PrivoDex.Core.PersistentStore
{
    // A stored state entity, found by the key of the store that owns it.
    public interface IStateDataRealmObject
    {
        string Key { get; set; }
    }
}
