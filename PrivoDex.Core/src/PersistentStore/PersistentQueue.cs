/*
 * Keeps a first-in, first-out queue of strings in its own Realm file, apart from the default Realm
 * the stores use. Each entry is a QueueObject whose long key is one more than the highest existing
 * key, so ordering by key gives arrival order. Every call opens and disposes its own Realm
 * instance, and reads on an empty queue return null instead of throwing.
 */
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.Collections;
using PrivoDex.Core.Utilities;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public class PersistentQueue : IPersistentQueue<string>
    {
        private readonly RealmConfiguration _config;

        public PersistentQueue()
        {
            _config = new RealmConfiguration("queue.realm")
            {
                SchemaVersion =
                    (ulong) AppConfigManager.Current.StaticConfig.PersistentStoreSchemaVersion
            };
        }

        /// <summary>
        /// Goes through Count, so each check opens a Realm instance.
        /// </summary>
        public bool IsEmpty => Count == 0;

        public int Count
        {
            get
            {
                using (var realm = Realm.GetInstance(_config))
                {
                    return realm.All<QueueObject>().Count();
                }
            }
        }

        public string Peek()
        {
            string str = null;
            using (var realm = Realm.GetInstance(_config))
                try
                {
                    str = realm.All<QueueObject>().OrderBy(o => o.Id).First().Data;
                }
                catch
                {
                }

            return str;
        }

        public string Dequeue()
        {
            string str = null;
            using (var realm = Realm.GetInstance(_config))
            {
                try
                {
                    // Data is read before removal because a removed Realm object can no longer be
                    // accessed; on an empty queue First throws, the catch swallows it and null is
                    // returned.
                    var item = realm.All<QueueObject>().OrderBy(o => o.Id).First();
                    str = item.Data;
                    using (var transaction = realm.BeginWrite())
                    {
                        realm.Remove(item);
                        transaction.Commit();
                    }
                }
                catch
                {
                }
            }

            return str;
        }

        public void Enqueue(string data)
        {
            using (var realm = Realm.GetInstance(_config))
            {
                // Example: keys 3 and 4 present give 5; an empty queue gives 0 + 1 = 1.
                var nextKey = GetHighestId(realm) + 1;

                using (var transaction = realm.BeginWrite())
                {
                    var entity = new QueueObject {Data = data, Id = nextKey};
                    realm.Add(entity);
                    transaction.Commit();
                }
            }
        }

        public void Clear()
        {
            ClearTask();
        }

        private void ClearTask()
        {
            using (var realm = Realm.GetInstance(_config))
            {
                using (var transaction = realm.BeginWrite())
                {
                    // RemoveAll with no type argument empties every object type in this queue
                    // file, not only QueueObject.
                    realm.RemoveAll();
                    transaction.Commit();
                }
            }
        }

        private static long GetHighestId(Realm realm)
        {
            long nextKey = 0;
            try
            {
                nextKey = realm.All<QueueObject>().OrderByDescending(o => o.Id).First().Id;
            }
            catch
            {
            }

            return nextKey;
        }
    }

    internal class QueueObject : RealmObject
    {
        [Preserve]
        [PrimaryKey]
        public long Id { get; set; }

        [Preserve]
        public string Data { get; set; }
    }
}
