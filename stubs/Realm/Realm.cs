// Stand-in for the Realm .NET SDK: Realm, a handle on a local object store.
// All handles opened on the same file share one in-process store (see RealmStore); reads see the
// stored instances themselves, writes happen inside a Transaction and are saved to the file on Commit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Realms.Exceptions;

namespace Realms
{
    public class Realm : IDisposable
    {
        private readonly RealmStore _store;
        internal Transaction ActiveTransaction;

        private Realm(RealmConfiguration config)
        {
            Config = config;
            _store = RealmStore.Open(config);
        }

        public static Realm GetInstance(RealmConfiguration config = null)
        {
            return new Realm(config ?? RealmConfiguration.DefaultConfiguration);
        }

        public RealmConfiguration Config { get; }

        public bool IsClosed { get; private set; }

        internal RealmStore Store => _store;

        /// <summary>All objects of type T; each enumeration sees the store as it is then.</summary>
        public IQueryable<T> All<T>() where T : RealmObject
        {
            EnsureOpen();
            return new LiveResults<T>(_store).AsQueryable();
        }

        public T Find<T>(string primaryKey) where T : RealmObject => FindCore<T>(primaryKey);

        /// <summary>Adds obj (and the unmanaged objects it links to). With update, an object with the
        /// same primary key takes obj's values and is returned; without, that case throws.</summary>
        public T Add<T>(T obj, bool update = false) where T : RealmObject
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            EnsureWritable();
            lock (_store.Sync) return (T)_store.Add(obj, update, ActiveTransaction.Undo);
        }

        public void Remove(RealmObject obj)
        {
            if (obj == null) throw new ArgumentNullException(nameof(obj));
            EnsureWritable();
            if (obj.Store != _store) throw new ArgumentException("The object is not managed by this Realm.", nameof(obj));
            lock (_store.Sync) _store.Remove(obj, ActiveTransaction.Undo);
        }

        public void RemoveAll<T>() where T : RealmObject
        {
            EnsureWritable();
            lock (_store.Sync) _store.RemoveAll(typeof(T), ActiveTransaction.Undo);
        }

        public void RemoveAll()
        {
            EnsureWritable();
            lock (_store.Sync) _store.RemoveEverything(ActiveTransaction.Undo);
        }

        /// <summary>Starts a write transaction; blocks while another handle on the same file writes.</summary>
        public Transaction BeginWrite()
        {
            EnsureOpen();
            if (ActiveTransaction != null)
                throw new RealmInvalidTransactionException("The Realm is already in a write transaction.");
            _store.WriteGate.Wait();
            ActiveTransaction = new Transaction(this);
            return ActiveTransaction;
        }

        public void Dispose()
        {
            if (IsClosed) return;
            ActiveTransaction?.Dispose();
            IsClosed = true;
        }

        private T FindCore<T>(object key) where T : RealmObject
        {
            EnsureOpen();
            lock (_store.Sync) return (T)_store.Find(typeof(T), key);
        }

        private void EnsureOpen()
        {
            if (IsClosed) throw new ObjectDisposedException(nameof(Realm));
        }

        private void EnsureWritable()
        {
            EnsureOpen();
            if (ActiveTransaction == null)
                throw new RealmInvalidTransactionException("Cannot modify managed objects outside of a write transaction.");
        }

        private sealed class LiveResults<T> : IEnumerable<T> where T : RealmObject
        {
            private readonly RealmStore _store;

            public LiveResults(RealmStore store)
            {
                _store = store;
            }

            public IEnumerator<T> GetEnumerator()
            {
                List<T> snapshot;
                lock (_store.Sync) snapshot = _store.Items(typeof(T)).Cast<T>().ToList();
                return snapshot.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        }
    }
}
