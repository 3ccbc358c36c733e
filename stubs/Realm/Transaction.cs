// Stand-in for the Realm .NET SDK: Transaction, a write transaction (Commit saves, Dispose without
// Commit rolls back).
using System;
using System.Collections.Generic;

namespace Realms
{
    public class Transaction : IDisposable
    {
        private Realm _realm;

        /// <summary>Undo steps of the changes made so far, run in reverse order on rollback.</summary>
        internal readonly List<Action> Undo = new List<Action>();

        internal Transaction(Realm realm)
        {
            _realm = realm;
        }

        public void Commit()
        {
            var realm = Finish();
            try
            {
                lock (realm.Store.Sync) realm.Store.Save();
            }
            finally
            {
                realm.Store.WriteGate.Release();
            }
        }

        public void Rollback()
        {
            var realm = Finish();
            try
            {
                lock (realm.Store.Sync)
                    for (var i = Undo.Count - 1; i >= 0; i--) Undo[i]();
            }
            finally
            {
                realm.Store.WriteGate.Release();
            }
        }

        public void Dispose()
        {
            if (_realm != null) Rollback();
        }

        private Realm Finish()
        {
            var realm = _realm ?? throw new InvalidOperationException("The transaction has already been completed.");
            _realm = null;
            realm.ActiveTransaction = null;
            return realm;
        }
    }
}
