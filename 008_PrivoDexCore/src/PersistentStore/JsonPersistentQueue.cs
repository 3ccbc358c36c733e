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
            return JsonConvert.DeserializeObject<T>(_queue.Peek());
        }

        public T Dequeue()
        {
            return JsonConvert.DeserializeObject<T>(_queue.Dequeue());
        }

        public void Enqueue(T data)
        {
            string dataString = null;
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
