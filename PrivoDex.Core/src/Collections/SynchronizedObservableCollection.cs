/*
 * A list that guards every read and write of its private List<T> with a lock on SyncRoot, and
 * raises PropertyChanged and CollectionChanged after each change so that bound screens can follow
 * it. Each mutator takes the lock, calls CheckReentrancy, edits _items and records the index and
 * items it needs. It then releases the lock before raising events, so handlers run outside the
 * lock and can read the collection back. OnCollectionChanged marks the nested SimpleMonitor busy
 * while handlers run, and CheckReentrancy uses that count to reject a change made from inside a
 * handler. Single-item edits raise exact Add, Remove or Replace events, while Clear, ReplaceWith,
 * ReplaceRange and RemoveItems raise a single Reset.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Threading;

namespace PrivoDex.Core.Collections
{
    /// <summary>
    /// Implements both the generic and non-generic IList; the object-typed members check the
    /// value's type and then forward to, or mirror, the typed ones.
    /// </summary>
    public class SynchronizedObservableCollection<T> : ISynchronizedObservableCollection<T>, IList<T>, IList
    {
        /// <summary>
        /// The only store of items; every access to it goes through lock (SyncRoot).
        /// </summary>
        private readonly List<T> _items;

        /// <summary>
        /// Uses a private new object as the lock, so outside code shares it only by reading
        /// SyncRoot.
        /// </summary>
        public SynchronizedObservableCollection()
            : this(new object(), new List<T>())
        {
        }

        /// <summary>
        /// Passing a shared syncRoot lets several collections, or outside code, serialize against
        /// the same lock.
        /// </summary>
        public SynchronizedObservableCollection(object syncRoot)
            : this(syncRoot, new List<T>())
        {
        }

        /// <summary>
        /// Counts the CollectionChanged dispatches under way on each thread; CheckReentrancy reads it
        /// to spot a change made from inside a handler.
        /// </summary>
        private readonly SimpleMonitor _monitor = new SimpleMonitor();

        /// <summary>
        /// The source sequence is copied into a new list, so later changes to the source do not
        /// show up here, and changes here do not reach the source.
        /// </summary>
        public SynchronizedObservableCollection(object syncRoot, IEnumerable<T> collection)
        {
            if (syncRoot == null)
            {
                throw new ArgumentNullException("'syncRoot' is null!");
            }

            if (collection == null)
            {
                throw new ArgumentNullException("'collection' is null!");
            }

            SyncRoot = syncRoot;
            _items = new List<T>(collection);
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers can lock (SyncRoot) around several calls, such as reading Count and then
        /// indexing, to keep them consistent with each other.
        /// </summary>
        public object SyncRoot { get; }

        public T this[int index]
        {
            get
            {
                lock (SyncRoot)
                {
                    return _items[index];
                }
            }

            // The old item is read under the lock so that the Replace event reports the exact
            // value that was overwritten; the event is raised after the lock is released.
            set
            {
                T oldItem;
                lock (SyncRoot)
                {
                    CheckReentrancy();
                    if (index < 0 || index >= _items.Count)
                    {
                        throw new ArgumentOutOfRangeException($"'index' is out of range!");
                    }

                    oldItem = _items[index];
                    _items[index] = value;
                }

                OnNotifyItemReplaced(value, oldItem, index);
            }
        }

        /// <summary>
        /// The index is captured inside the lock, so the Add event carries the position the item
        /// really landed at, even if another thread adds right afterwards.
        /// </summary>
        public void Add(T item)
        {
            int index;
            lock (SyncRoot)
            {
                CheckReentrancy();
                index = _items.Count;
                _items.Insert(index, item);
            }

            OnNotifyItemAdded(item, index);
        }

        /// <summary>
        /// Raises Reset rather than Remove, so the cleared items are not listed in the event.
        /// </summary>
        public void Clear()
        {
            lock (SyncRoot)
            {
                CheckReentrancy();
                _items.Clear();
            }

            OnNotifyCollectionReset();
        }

        public bool Contains(T item)
        {
            lock (SyncRoot)
            {
                return _items.Contains(item);
            }
        }

        public void CopyTo(T[] array, int index)
        {
            lock (SyncRoot)
            {
                _items.CopyTo(array, index);
            }
        }
        
        public IEnumerator<T> GetEnumerator()
        {
            lock (SyncRoot)
            {
                return _items.ToList().GetEnumerator();
            }
        }

        public int IndexOf(T item)
        {
            lock (SyncRoot)
            {
                return _items.IndexOf(item);
            }
        }

        /// <summary>
        /// Allows index == Count, which appends; an index below 0 or above Count throws before the
        /// list changes.
        /// </summary>
        public void Insert(int index, T item)
        {
            lock (SyncRoot)
            {
                CheckReentrancy();
                if (index < 0 || index > _items.Count)
                {
                    throw new ArgumentOutOfRangeException($"'index' is out of range!");
                }

                _items.Insert(index, item);
            }

            OnNotifyItemAdded(item, index);
        }

        /// <summary>
        /// Removes only the first match found by IndexOf; when the item is absent it returns false
        /// and raises no events.
        /// </summary>
        public bool Remove(T item)
        {
            T oldItem;
            int index;
            lock (SyncRoot)
            {
                CheckReentrancy();
                index = _items.IndexOf(item);
                if (index < 0)
                {
                    return false;
                }
                oldItem = _items[index];
                _items.RemoveAt(index);
            }
            OnNotifyItemRemoved(oldItem, index);
            return true;
        }

        public void RemoveAt(int index)
        {
            T oldItem;
            lock (SyncRoot)
            {
                CheckReentrancy();
                if (index < 0 || index >= _items.Count)
                {
                    throw new ArgumentOutOfRangeException($"'index' is out of range!");
                }

                oldItem = _items[index];
                _items.RemoveAt(index);
            }

            OnNotifyItemRemoved(oldItem, index);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public int Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return _items.Count;
                }
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool IsFixedSize
        {
            get { return false; }
        }

        /// <summary>
        /// Reports true because every member that touches _items takes the SyncRoot lock.
        /// </summary>
        public bool IsSynchronized
        {
            get { return true; }
        }

        /// <summary>
        /// Delegates to the typed indexer after the type check, so it shares that indexer's
        /// locking, range check and Replace event.
        /// </summary>
        object IList.this[int index]
        {
            get
            {
                return this[index];
            }

            set
            {
                CheckObjectCompatability(value);
                this[index] = (T)value;
            }
        }

        /// <summary>
        /// Repeats the body of Add(T) instead of calling it, so that it can return the index
        /// computed inside the lock, as IList.Add requires.
        /// </summary>
        public int Add(object value)
        {
            CheckObjectCompatability(value);
            T item;
            int index;
            lock (SyncRoot)
            {
                CheckReentrancy();
                index = _items.Count;
                item = (T)value;
                _items.Insert(index, item);
            }

            OnNotifyItemAdded(item, index);
            return index;
        }

        /// <summary>
        /// A value of another type throws ArgumentException here instead of returning false.
        /// </summary>
        public bool Contains(object value)
        {
            CheckObjectCompatability(value);
            return Contains((T)value);
        }

        public int IndexOf(object value)
        {
            CheckObjectCompatability(value);
            return IndexOf((T)value);
        }

        public void Insert(int index, object value)
        {
            CheckObjectCompatability(value);
            Insert(index, (T)value);
        }

        public void Remove(object value)
        {
            CheckObjectCompatability(value);
            Remove((T)value);
        }

        public void CopyTo(Array array, int index)
        {
            lock (SyncRoot)
            {
                ((ICollection) _items).CopyTo(array, index);
            }
        }

        /// <summary>
        /// Turns items into a list with ToList inside the lock, so a lazy sequence is enumerated
        /// once and the same list goes to the event. One Add event carries all the new items from
        /// the old Count; for example, adding two items to a list of three reports them at index 3.
        /// </summary>
        public void AddRange(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException($"'{items}' is null!");
            }

            int index;
            IList itemsList;
            lock (SyncRoot)
            {
                CheckReentrancy();
                index = _items.Count;
                itemsList = items.ToList();
                foreach (T item in itemsList)
                {
                    _items.Add(item);
                }
            }

            OnNotifyItemsAdded(itemsList, index);
        }

        /// <summary>
        /// Swaps the whole contents in one locked step and raises a single Reset, so listeners
        /// never see an empty state in between.
        /// </summary>
        public void ReplaceWith(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException($"'{items}' is null!");
            }

            lock (SyncRoot)
            {
                CheckReentrancy();

                _items.Clear();
                _items.AddRange(items);
            }

            OnNotifyCollectionReset();
        }

        /// <summary>
        /// Replaces the oldSize items starting at firstIndex with items, raising one Reset.
        /// Example: on [a,b,c,d,e] with firstIndex 1, oldSize 3 and items [x], lastIndex is 3. The
        /// trim loop removes d, then c, leaving [a,b,e]. Then x overwrites index 1, giving [a,x,e].
        /// items is counted on every pass of the trim loop and enumerated again afterwards, so it
        /// must yield the same elements each time.
        /// </summary>
        public void ReplaceRange(IEnumerable<T> items, int firstIndex, int oldSize)
        {
            if (items == null)
            {
                throw new ArgumentNullException($"'{items}' is null!");
            }

            lock (SyncRoot)
            {
                CheckReentrancy();

                // lastIndex marks the end of the slice; the loop removes from that end until the
                // slice is no longer than items.
                var lastIndex = firstIndex + oldSize - 1;
                while ((firstIndex + items.Count()) <= lastIndex)
                {
                    _items.RemoveAt(lastIndex--);
                }

                // Overwrites slots while still inside the remaining slice, then inserts the rest
                // right after it, pushing later items along; for example, [x,y,z,w] over two slots
                // of [a,b,c,d] at index 1 gives [a,x,y,z,w,d].
                foreach (var item in items)
                {
                    if (firstIndex <= lastIndex)
                    {
                        _items[firstIndex++] = item;
                    }
                    else
                    {
                        _items.Insert(firstIndex++, item);
                    }
                }
            }

            OnNotifyCollectionReset();
        }

        /// <summary>
        /// Removes the first match of each given item and skips items that are absent; one Reset is
        /// raised even when nothing was removed.
        /// </summary>
        public void RemoveItems(IEnumerable<T> items)
        {
            if (items == null)
            {
                throw new ArgumentNullException($"'{items}' is null!");
            }

            lock (SyncRoot)
            {
                CheckReentrancy();
                foreach (var item in items)
                {
                    _items.Remove(item);
                }
            }

            OnNotifyCollectionReset();
        }

        /// <summary>
        /// Removes count items from startingIndex and raises one Remove event that lists the
        /// removed items in their original order. Example: startingIndex 2 and count 3 give
        /// endingIndex 4, so items 2, 3 and 4 are copied out and then deleted.
        /// </summary>
        public void RemoveRange(int startingIndex, int count)
        {
            if (startingIndex < 0)
            {
                throw new ArgumentOutOfRangeException("'startingIndex' is out of range!");
            }

            if (count < 0)
            {
                throw new ArgumentOutOfRangeException("'count' is out of range!");
            }

            var endingIndex = startingIndex + count - 1;

            var removedItems = new List<T>(count);
            lock (SyncRoot)
            {
                CheckReentrancy();
                if (count > _items.Count - startingIndex)
                {
                    throw new ArgumentOutOfRangeException("'endingIndex' is out of range!");
                }

                for (var index = startingIndex; index <= endingIndex; index++)
                {
                    removedItems.Add(_items[index]);
                }

                // Deleting from the highest index down keeps the lower indices valid while the
                // loop runs.
                for (var index = endingIndex; index >= startingIndex; index--)
                {
                    _items.RemoveAt(index);
                }
            }
            
            OnNotifyItemsRemoved(removedItems, startingIndex);
        }

        /// <summary>
        /// "Item[]" is the property name that bindings watch for indexer changes, the same name
        /// ObservableCollection raises, and Count covers the size.
        /// </summary>
        private void OnNotifyItemAdded(T item, int index)
        {
            OnPropertyChanged(nameof(Count));
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        private void OnNotifyItemsAdded(IList items, int index)
        {
            OnPropertyChanged(nameof(Count));
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, index));
        }

        private void OnNotifyCollectionReset()
        {
            OnPropertyChanged(nameof(Count));
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        private void OnNotifyItemRemoved(T item, int index)
        {
            OnPropertyChanged(nameof(Count));
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        private void OnNotifyItemsRemoved(IList items, int index)
        {
            OnPropertyChanged(nameof(Count));
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items, index));
        }

        /// <summary>
        /// A replace leaves Count unchanged, so only "Item[]" is announced.
        /// </summary>
        private void OnNotifyItemReplaced(T newItem, T oldItem, int index)
        {
            OnPropertyChanged("Item[]");
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, newItem, oldItem, index));
        }

        /// <summary>
        /// Handlers run inside BlockReentrancy so that _monitor reports busy while they execute;
        /// the using block lowers the count again even if a handler throws.
        /// </summary>
        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            var handler = CollectionChanged;
            if (handler == null)
            {
                return;
            }

            using (BlockReentrancy())
            {
                handler(this, e);
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged == null)
            {
                return;
            }

            PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Accepts any T, and accepts null only when default(T) is null, that is, when T is a
        /// reference or nullable type; for T of int, both null and a string are rejected.
        /// </summary>
        private void CheckObjectCompatability(object value)
        {
            if (!(value is T) && (value != null || default(T) != null))
            {
                throw new ArgumentException($"'{value}' is the wrong type!");
            }
        }

        /// <summary>
        /// Returns the monitor itself as the IDisposable, so disposing it ends the busy period that
        /// Enter began.
        /// </summary>
        private IDisposable BlockReentrancy()
        {
            _monitor.Enter();
            return _monitor;
        }

        /// <summary>
        /// Blocks a change only while events are being dispatched and more than one handler is
        /// attached; a lone handler may still change the collection from inside its callback.
        /// </summary>
        private void CheckReentrancy()
        {
            if (_monitor.IsBusy && CollectionChanged != null && CollectionChanged.GetInvocationList().Length > 1)
            {
                throw new InvalidOperationException("SynchronizedObservableCollection does not allow reentrancy!");
            }
        }

        /// <summary>
        /// The count nests and is kept per thread: each Enter adds one and each Dispose removes one
        /// on the calling thread, so IsBusy stays true there until every dispatch it opened has
        /// finished, and a dispatch on another thread does not block a change on this one.
        /// </summary>
        private class SimpleMonitor : IDisposable
        {
            private readonly ThreadLocal<int> _busyCount = new ThreadLocal<int>();

            public void Enter()
            {
                _busyCount.Value++;
            }

            public void Dispose()
            {
                _busyCount.Value--;
            }

            public bool IsBusy
            {
                get { return _busyCount.Value > 0; }
            }
        }
    }
}
