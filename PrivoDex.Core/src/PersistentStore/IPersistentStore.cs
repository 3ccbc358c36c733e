using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace PrivoDex.Core.PersistentStore
{
    // A local store of identifiable values, keyed by their Id.
    public interface IPersistentStore<T>
    {
        Task Save(T item);

        Task Save(IEnumerable<T> items);

        Task<T> Restore(Guid id);

        Task<IEnumerable<T>> RestoreAll();

        Task Remove(Guid id);

        Task Remove(T item);

        Task Remove(IEnumerable<T> items);

        Task Clear();
    }
}
