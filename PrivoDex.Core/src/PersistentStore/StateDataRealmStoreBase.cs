/*
 * Stores one state value per subclass under a fixed key in the default Realm, with the subclass
 * translating between value and entity. Restore falls back to a subclass-built default when
 * nothing is stored, and Save always writes under the same key, so the record is replaced rather
 * than added to.
 */
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using MvvmCross;

namespace PrivoDex.Core.PersistentStore
{
    public abstract class StateDataRealmStoreBase<TValue, TRealmEntity> : IStateDataStore<TValue>
        where TRealmEntity : Realms.RealmObject, IStateDataRealmObject
    {
        private readonly ILogger _logger;
        private readonly string _storeKey;

        public StateDataRealmStoreBase(string storeKey, ILogManager logManager)
        {
            _storeKey = storeKey;

            _logger = logManager.GetLog();
        }

        public Task Clear()
        {
            return Task.Run(() =>
            {
                using (var realm = DefaultRealmHelper.GetRealmInstance())
                using (var transaction = realm.BeginWrite())
                {
                    // Removes every TRealmEntity row, not only the one under this store's key.
                    realm.RemoveAll<TRealmEntity>();

                    transaction.Commit();
                }
            });
        }

        public Task<TValue> Restore()
        {
            var taskCompletionSource = new TaskCompletionSource<TValue>();

            Task.Run(() =>
            {
                try
                {
                    using (var realm = DefaultRealmHelper.GetRealmInstance())
                    {
                        var item = realm.Find<TRealmEntity>(_storeKey);

                        // A missing record yields CreateDefaultState rather than null, so callers
                        // get a value unless an exception faults the task.
                        var result = item == null ? CreateDefaultState() : TranslateBack(item);
                        taskCompletionSource.SetResult(result);
                    }
                }
                catch (System.Exception ex)
                {
                    taskCompletionSource.TrySetException(ex);
                }
            });

            return taskCompletionSource.Task;
        }

        public Task Save(TValue item)
        {
            return Task.Run(() =>
            {
                using (var realm = DefaultRealmHelper.GetRealmInstance())
                using (var transaction = realm.BeginWrite())
                {
                    if (item == null)
                    {
                        _logger.Debug("Attempted to save null item!");
                        // Returning here leaves the write transaction uncommitted, so nothing is
                        // written.
                        return;
                    }

                    var alreadyExists = realm.Find<TRealmEntity>(_storeKey) != null;

                    var entity = Translate(item);
                    // Set after translation so every save targets this store's single record; Find
                    // by key implies Key is the primary key, so alreadyExists makes Add update it
                    // instead of throwing.
                    entity.Key = _storeKey;

                    realm.Add(entity, alreadyExists);

                    transaction.Commit();
                }
            });
        }

        protected abstract TValue CreateDefaultState();

        protected abstract TValue TranslateBack(TRealmEntity entity);

        protected abstract TRealmEntity Translate(TValue item);
    }
}
