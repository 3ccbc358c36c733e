using System.Threading.Tasks;

namespace PrivoDex.Core.PersistentStore
{
    // A local store holding a single state value; Restore gives a default state when none is saved.
    public interface IStateDataStore<T>
    {
        Task Save(T item);

        Task<T> Restore();

        Task Clear();
    }
}
