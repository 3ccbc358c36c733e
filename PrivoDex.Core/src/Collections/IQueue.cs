/*
 * A generic queue contract: peek, dequeue and enqueue, plus count, emptiness and clearing.
 */
namespace PrivoDex.Core.Collections
{
    public interface IQueue<T>
    {
        bool IsEmpty { get; }
        int Count { get; }

        T Peek();

        T Dequeue();

        void Enqueue(T data);

        void Clear();
    }
}
