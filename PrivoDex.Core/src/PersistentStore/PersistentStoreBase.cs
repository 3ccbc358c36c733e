/*
 * Gives Realm-backed stores of identifiable values shared asynchronous save, restore, remove and
 * clear operations, leaving subclasses only the mapping. Values go in through CreateEntity, which
 * must add its entity to the given Realm inside the caller's write transaction, and come out
 * through Translate. Entities match values by comparing their string Id with the value's Guid as
 * text. Each operation runs on the thread pool with its own default Realm instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross;
using Realms;

namespace PrivoDex.Core.PersistentStore
{
    public abstract class PersistentStoreBase<TValue, TEntity> : IPersistentStore<TValue>
        where TValue : IIdentifiableObject where TEntity : RealmObject, IIdentifiableRealmObject
    {
        /// <summary>
        /// Resolved once per closed generic type on first use, so the log manager must be
        /// registered with the IoC container before any store type is touched.
        /// </summary>
        private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

        protected abstract TValue Translate(TEntity entity);

        protected abstract bool CreateEntity(Realm realm, TValue item, bool update);

        public async Task Save(TValue item)
        {
            var items = new List<TValue> {item};
            await Save(items);
        }

        public Task Save(IEnumerable<TValue> items)
        {
            return Task.Run(() =>
            {
                using (var realm = DefaultRealmHelper.GetRealmInstance())
                using (var transaction = realm.BeginWrite())
                {
                    foreach (var item in items)
                    {
                        if (item == null)
                        {
                            Logger.Debug("Attempted to save null item!");
                            continue;
                        }

                        //check for existing item.
                        var alreadyExists = realm.All<TEntity>().ToList().Exists(e => e.Id == item.Id.ToString());

                        // The existence check becomes the update flag, because Realm's Add without
                        // update throws on a duplicate primary key. If anything in the loop
                        // throws, the transaction is disposed uncommitted and none of the batch is
                        // saved.
                        CreateEntity(realm, item, alreadyExists);
                    }

                    transaction.Commit();
                }
            });
        }

        public Task<TValue> Restore(Guid id)
        {
            var taskCompletionSource = new TaskCompletionSource<TValue>();

            // Success sets the result inside the worker; a fault, such as Translate throwing,
            // reaches the returned task through the continuation.
            Task.Run(() =>
            {
                using (var realm = DefaultRealmHelper.GetRealmInstance())
                {
                    var locator = id.ToString();
                    var entities = realm.All<TEntity>().ToList();
                    // An empty table and an unknown id both complete with default(TValue), which
                    // is null for reference types.
                    if (entities.Count == 0)
                    {
                        taskCompletionSource.SetResult(default);
                        return;
                    }

                    var potentialItem = entities.FirstOrDefault(e => e.Id == locator);

                    var restoredItem = potentialItem != null ? Translate(potentialItem) : default;

                    taskCompletionSource.SetResult(restoredItem);
                }
            }).ContinueWith(t => { if (t.IsFaulted) taskCompletionSource.TrySetException(t.Exception.InnerExceptions); });


            return taskCompletionSource.Task;
        }

        public Task<IEnumerable<TValue>> RestoreAll()
        {
            var taskCompletionSource = new TaskCompletionSource<IEnumerable<TValue>>();

            Task.Run(() =>
            {
                var items = new List<TValue>();
                Realm realm = null;

                // A failure partway is only logged, so callers get the items translated before it,
                // possibly an empty list, and never a faulted task; null translations are dropped.
                try
                {
                    realm = DefaultRealmHelper.GetRealmInstance();
                    foreach (var e in realm.All<TEntity>())
                    {
                        var restoredItem = Translate(e);
                        if (restoredItem != null) items.Add(restoredItem);
                    }
                }
                catch (Exception e)
                {
                    Logger.Debug(e.Message);
                }
                finally
                {
                    realm?.Dispose();
                }

                taskCompletionSource.SetResult(items);
            });
            return taskCompletionSource.Task;
        }

        public Task Remove(Guid id)
        {
            return Task.Run(() =>
            {
                using (var realm = DefaultRealmHelper.GetRealmInstance())
                {
                    var locator = id.ToString();

                    try
                    {
                        // First throws when no entity has the id; the catch makes that a no-op, so
                        // removing an unknown id completes normally.
                        var target = realm.All<TEntity>().First(e => e.Id == locator);

                        using (var transaction = realm.BeginWrite())
                        {
                            realm.Remove(target);
                            transaction.Commit();
                        }
                    }
                    catch
                    {
                    }
                }
            });
        }

        public async Task Remove(TValue item)
        {
            await Remove(item.Id);
        }

        public async Task Remove(IEnumerable<TValue> items)
        {
            // Each removal commits in its own Realm instance and transaction rather than as one
            // batch.
            foreach (var item in items) await Remove(item);
        }

        public Task Clear()
        {
            return Task.Run(() =>
            {
                using (var realm = DefaultRealmHelper.GetRealmInstance())
                using (var transaction = realm.BeginWrite())
                {
                    // Only TEntity rows go; other types in the default Realm remain.
                    realm.RemoveAll<TEntity>();
                    transaction.Commit();
                }
            });
        }
    }
}
