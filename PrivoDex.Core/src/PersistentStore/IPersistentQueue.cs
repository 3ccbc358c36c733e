using PrivoDex.Core.Collections;

namespace PrivoDex.Core.PersistentStore
{
    // A queue whose items outlive the app process.
    public interface IPersistentQueue<T> : IQueue<T>
    {
    }
}
