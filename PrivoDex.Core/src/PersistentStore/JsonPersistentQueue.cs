/*
 * Lets callers queue typed values on top of a string queue: each value becomes JSON on the way in
 * and is parsed back on the way out, while count, emptiness and clearing pass straight through.
 */
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Collections;
using Newtonsoft.Json;

namespace PrivoDex.Core.PersistentStore
{
    public class JsonPersistentQueue<T> : IPersistentQueue<T>
    {
        private readonly IPersistentQueue<string> _queue;

        public JsonPersistentQueue(IPersistentQueue<string> queue)
        {
            _queue = queue;
        }

        public bool IsEmpty => _queue.IsEmpty;

        public int Count => _queue.Count;

        public T Peek()
        {
            var data = _queue.Peek();
            // A null string, which the inner queue gives when empty, returns default(T) without
            // parsing.
            return data == null ? default(T) : JsonConvert.DeserializeObject<T>(data);
        }

        public T Dequeue()
        {
            var data = _queue.Dequeue();
            return data == null ? default(T) : JsonConvert.DeserializeObject<T>(data);
        }

        public void Enqueue(T data)
        {
            string dataString = null;
            // If serialization throws, the exception is dropped and null is queued, which later
            // reads back as default(T).
            try
            {
                dataString = JsonConvert.SerializeObject(data, new JsonSerializerSettings
                    {ReferenceLoopHandling = ReferenceLoopHandling.Ignore});
            }
            catch
            {
            }

            _queue.Enqueue(dataString);
        }

        public void Clear()
        {
            _queue.Clear();
        }
    }
}
