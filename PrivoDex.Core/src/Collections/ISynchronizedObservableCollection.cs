/*
 * A read-side contract for a synchronized collection: enumeration, count, SyncRoot for callers'
 * own locking, and change notification through INotifyCollectionChanged and
 * INotifyPropertyChanged, with no members that change the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;

namespace PrivoDex.Core.Collections
{
    public interface ISynchronizedObservableCollection<T> : IEnumerable<T>, INotifyCollectionChanged, INotifyPropertyChanged
    {
        int Count { get; }
        bool IsSynchronized { get; }
        object SyncRoot { get; }
        void CopyTo(Array array, int index);
    }
}
