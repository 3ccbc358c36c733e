/*
 * Keeps a live view of a source collection, filtered, optionally sorted by a comparer and
 * optionally capped at a number of items, and raises its own change notifications. The whole view
 * is rebuilt through Refresh when Filter, Comparer, IsSorted, SortDescending or LimitItems
 * changes, when the source reports a Replace, Move or Reset, or when an item changes a monitored
 * property. Adds and removes in the source are applied incrementally, placing new items by sort
 * order or next to their source neighbours, then trimming to the limit. View access locks the
 * target's SyncRoot, and notifications go asynchronously to the main thread through the MvvmCross
 * dispatcher.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using PrivoDex.Core.Annotations;
using MvvmCross;
using MvvmCross.Base;

namespace PrivoDex.Core.Collections
{
    /// <summary>
    /// T must raise PropertyChanged because the view subscribes to every source item.
    /// </summary>
    public sealed class SynchronizedFilterAndSortCollection<T> : ISynchronizedObservableCollection<T>, INotifyPropertyChanged where T : INotifyPropertyChanged
    {
        /// <summary>
        /// Names of item properties whose change triggers a Refresh. The default empty list turns
        /// that reaction off.
        /// </summary>
        private readonly IList<string> _itemMonitoredProperties;
        private readonly ISynchronizedObservableCollection<T> _source;
        /// <summary>
        /// The view that all reads and indexing go to. Its SyncRoot also serves as this
        /// collection's SyncRoot.
        /// </summary>
        private readonly SynchronizedObservableCollection<T> _target;
        private IComparer<T> _comparer;
        private Func<T, bool> _filter;
        /// <summary>
        /// Zero means no limit.
        /// </summary>
        private int _limitItems;
        private bool _isSorted;
        private bool _sortDescending;
        /// <summary>
        /// Items that currently carry the item handler, one entry per attachment.
        /// </summary>
        private readonly List<T> _subscribedItems = new List<T>();

        public SynchronizedFilterAndSortCollection(ISynchronizedObservableCollection<T> source) : this(source, new List<string>())
        {
        }

        public SynchronizedFilterAndSortCollection(ISynchronizedObservableCollection<T> source, IList<string> itemMonitoredProperties)
        {
            _source = source;
            _itemMonitoredProperties = itemMonitoredProperties;
            // Handlers are attached before the first Refresh, so every change from then on is
            // seen.
            AddItemPropertyChangedHandler(_source);
            _source.CollectionChanged += Source_CollectionChanged;
            _target = new SynchronizedObservableCollection<T>();
            Refresh();
        }

        public T this[int i]
        {
            get
            {
                lock (SyncRoot)
                {
                    return _target[i];
                }
            }
            set
            {
                lock (SyncRoot)
                {
                    // Writes go to the view, not the source, and this class raises no notification
                    // for them. The next Refresh replaces them.
                    _target[i] = value;
                }
            }
        }

        /// <summary>
        /// Each setter below ignores an unchanged value. Otherwise it stores the value, rebuilds
        /// the view, then raises PropertyChanged.
        /// </summary>
        public bool IsSorted
        {
            get => _isSorted;

            set
            {
                if (value == _isSorted)
                {
                    return;
                }

                _isSorted = value;
                Refresh();
                OnPropertyChanged();
            }
        }

        public bool SortDescending
        {
            get => _sortDescending;

            set
            {
                if (value == _sortDescending)
                {
                    return;
                }

                _sortDescending = value;
                Refresh();
                OnPropertyChanged();
            }
        }

        public Func<T, bool> Filter
        {
            get => _filter;

            set
            {
                // Delegates are compared with Equals, so only an equal delegate, not one with the
                // same logic, counts as unchanged.
                if ((_filter == null && value == null) || _filter?.Equals(value) == true)
                {
                    return;
                }

                _filter = value;
                Refresh();
                OnPropertyChanged();
            }
        }

        public IComparer<T> Comparer
        {
            get => _comparer;

            set
            {
                // Compared by reference, so a new comparer instance always causes a rebuild, even
                // if it orders items the same way.
                if (ReferenceEquals(_comparer, value))
                {
                    return;
                }

                _comparer = value;
                Refresh();
                OnPropertyChanged();
            }
        }

        public int LimitItems
        {
            get => _limitItems;

            set
            {
                if (value == _limitItems)
                {
                    return;
                }

                _limitItems = value;
                Refresh();
                OnPropertyChanged();
            }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        public int Count
        {
            get
            {
                lock (SyncRoot)
                {
                    return _target.Count;
                }
            }
        }

        public bool IsSynchronized => _target.IsSynchronized;

        public object SyncRoot => _target.SyncRoot;

        /// <summary>
        /// The lock covers only getting the enumerator, not the enumeration that follows.
        /// </summary>
        public IEnumerator<T> GetEnumerator()
        {
            lock (SyncRoot)
            {
                return _target.GetEnumerator();
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        public void CopyTo(Array array, int index)
        {
            lock (SyncRoot)
            {
                _target.CopyTo(array, index);
            }
        }

        /// <summary>
        /// Rebuilds from scratch. It filters the source, sorts only when IsSorted and a Comparer
        /// are both set, and sorts descending by swapping the comparer's arguments. It then keeps
        /// the first LimitItems items. For example, source [5,1,4,2] with an ascending integer
        /// comparer and limit 2 gives [1,2]. If the result matches the current view element by
        /// element, nothing is replaced and no Reset is raised.
        /// </summary>
        public void Refresh()
        {
            List<T> filteredItems = Filter != null ? _source.Where(Filter).ToList() : _source.ToList();
            if (IsSorted && Comparer != null)
            {
                if (SortDescending)
                {
                    filteredItems.Sort((x, y) => Comparer.Compare(y, x));
                }
                else
                {
                    filteredItems.Sort(Comparer);
                }
            }

            List<T> newItemsList = LimitItems == 0 ? filteredItems : filteredItems.Take(LimitItems).ToList();
            lock (SyncRoot)
            {
                if (_target.SequenceEqual(newItemsList))
                {
                    return;
                }

                _target.ReplaceWith(newItemsList);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        [NotifyPropertyChangedInvocator]
        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            InvokeOnMainThread(
                () => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName)));
        }

        private void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            InvokeOnMainThread(() => CollectionChanged?.Invoke(this, e));
        }

        private System.Threading.Tasks.Task InvokeOnMainThread(Action action)
        {
            // The null-conditional call skips the action when the resolved dispatcher is null.
            // Callers do not await the task, so notifications arrive after the triggering method
            // returns.
            return Mvx.IoCProvider.Resolve<IMvxMainThreadAsyncDispatcher>()?.ExecuteOnMainThreadAsync(action);
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    List<T> itemsToAdd = e.NewItems.Cast<T>().ToList();
                    AddItemPropertyChangedHandler(itemsToAdd);
                    // Sorting takes precedence. After filtering, new items are placed by the
                    // comparer regardless of their position in the source.
                    if (IsSorted && Comparer != null)
                    {
                        AddWhenSorted(Filter != null ? itemsToAdd.Where(item => Filter(item)).ToList() : itemsToAdd.ToList());
                    }
                    else if (Filter != null)
                    {
                        AddWhenFiltered(e.NewStartingIndex, itemsToAdd.Where(item => Filter(item)).ToList());
                    }
                    else
                    {
                        // With no filter or sort, the source index is used as the view index.
                        Add(e.NewStartingIndex, itemsToAdd.ToList());
                    }

                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Without a limit, removed items are not filtered first; all of them are passed
                    // to Remove.
                    List<T> itemsToRemove = e.OldItems.Cast<T>().ToList();
                    RemoveItemPropertyChangedHandler(itemsToRemove);
                    if (LimitItems > 0)
                    {
                        // A rebuild pulls in the next source items that now fit within the limit.
                        Refresh();
                    }
                    else
                    {
                        Remove(itemsToRemove);
                    }
                    break;

                default:
                    //NotifyCollectionChangedAction.Replace, .Move or .Reset
                    lock (SyncRoot)
                    {
                        // Handlers are detached from all subscribed items and attached again to
                        // the current source items after the rebuild. Items that were already
                        // subscribed end up with one handler, and items that arrived through
                        // Replace gain one.
                        RemoveItemPropertyChangedHandler(_subscribedItems.ToList());
                    }

                    Refresh();

                    lock (SyncRoot)
                    {
                        AddItemPropertyChangedHandler(_source);
                    }

                    break;
            }
        }

        private void AddWhenFiltered(int sourceStartingIndex, List<T> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            // This is the source count before the add. A starting index equal to it means the
            // items were appended to the end of the source.
            int itemCountInSource = _source.Count - items.Count;
            int insertIndex;

            lock (SyncRoot)
            {
                if (_target.Count == 0 || sourceStartingIndex == 0)
                {
                    insertIndex = 0;
                }
                else if (sourceStartingIndex == itemCountInSource)
                {
                    insertIndex = _target.Count;
                }
                else
                {
                    // Walks back from the source item just before the insertion point to the first
                    // one shown in the view, and inserts right after it. For example, source
                    // [A,B,C,D] with view [A,C]: X inserted at source index 3 gives [A,B,C,X,D], C
                    // is at view index 1, so X goes to view index 2.
                    int itemBeforeInSourceIndex = sourceStartingIndex - 1;
                    while (itemBeforeInSourceIndex >= 0 && !_target.Contains(_source.ElementAt(itemBeforeInSourceIndex)))
                    {
                        itemBeforeInSourceIndex--;
                    }

                    insertIndex = itemBeforeInSourceIndex >= 0 ? _target.IndexOf(_source.ElementAt(itemBeforeInSourceIndex)) + 1 : 0;
                }

                items = TakeWithinLimit(items, insertIndex);
                if (items.Count == 0)
                {
                    return;
                }

                int index = insertIndex;
                foreach (T item in items)
                {
                    _target.Insert(index, item);
                    index++;
                }

                // Trimming runs inside the lock, and its Remove notification is raised before the
                // Add notification below.
                TrimItemsAfterAdd();
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, insertIndex));
        }

        /// <summary>
        /// Inserts filter-passing items one at a time at their sorted positions and raises one Add
        /// event per item.
        /// </summary>
        private void AddWhenSorted(List<T> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            // Sorting the batch first keeps equal items in sorted batch order, because each one
            // lands before the first strictly greater item, after any equal items already present.
            if (SortDescending)
            {
                items.Sort((x, y) => Comparer.Compare(y, x));
            }
            else
            {
                items.Sort(Comparer);
            }

            lock (SyncRoot)
            {
                foreach (T item in items)
                {
                    // Ascending looks for the first view item strictly greater than the new one;
                    // descending looks for the first strictly smaller. For example, ascending view
                    // [1,3,5] with new item 4 finds 5 at index 2, giving [1,3,4,5].
                    T nextGreaterItem = SortDescending ? _target.FirstOrDefault(target => Comparer.Compare(item, target) > 0) : _target.FirstOrDefault(target => Comparer.Compare(item, target) < 0);
                    // An item that belongs at the end of a full view is skipped, because trimming
                    // would drop it at once.
                    if (nextGreaterItem == null && LimitItems > 0 && _target.Count >= LimitItems)
                    {
                        continue;
                    }

                    if (nextGreaterItem == null)
                    {
                        _target.Insert(_target.Count, item);
                        TrimItemsAfterAdd();
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, _target.Count - 1));
                    }
                    else
                    {
                        int nextGreaterItemIndex = _target.IndexOf(nextGreaterItem);
                        _target.Insert(nextGreaterItemIndex, item);
                        TrimItemsAfterAdd();
                        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, nextGreaterItemIndex));
                    }
                }
            }
        }

        /// <summary>
        /// Inserts the batch as one block starting at the source index, then trims to the limit.
        /// </summary>
        private void Add(int startingIndex, List<T> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            int insertIndex = startingIndex;
            lock (SyncRoot)
            {
                items = TakeWithinLimit(items, startingIndex);
                if (items.Count == 0)
                {
                    return;
                }

                foreach (T item in items)
                {
                    _target.Insert(insertIndex, item);
                    insertIndex++;
                }

                TrimItemsAfterAdd();
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, items, startingIndex));
        }

        private void Remove(List<T> items)
        {
            if (items.Count == 0)
            {
                return;
            }

            lock (SyncRoot)
            {
                _target.RemoveItems(items);
            }

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, items));
        }

        /// <summary>
        /// The part of a batch inserted at the view index that still fits within LimitItems.
        /// </summary>
        private List<T> TakeWithinLimit(List<T> items, int insertIndex)
        {
            return LimitItems > 0 ? items.Take(Math.Max(0, LimitItems - insertIndex)).ToList() : items;
        }

        /// <summary>
        /// After an insert, drops every view item past LimitItems and reports them through Remove.
        /// For example, limit 3 with view [a,b,c,d] removes d. Nothing is dropped when there is no
        /// limit.
        /// </summary>
        private void TrimItemsAfterAdd()
        {
            List<T> itemsToRemove;

            lock (SyncRoot)
            {
                if (LimitItems == 0 || _target.Count <= LimitItems)
                {
                    return;
                }

                itemsToRemove = _target.Skip(LimitItems).ToList();
            }

            // Callers already hold SyncRoot here. Remove takes it again, which works because a
            // monitor can be re-entered by the same thread.
            Remove(itemsToRemove);
        }

        private void AddItemPropertyChangedHandler(IEnumerable<T> itemsToAdd)
        {
            foreach (T item in itemsToAdd)
            {
                item.PropertyChanged += Item_PropertyChanged;
                _subscribedItems.Add(item);
            }
        }

        private void RemoveItemPropertyChangedHandler(IEnumerable<T> itemsToRemove)
        {
            foreach (T item in itemsToRemove)
            {
                item.PropertyChanged -= Item_PropertyChanged;
                _subscribedItems.Remove(item);
            }
        }

        /// <summary>
        /// Rebuilds only for a monitored property on a T sender, and only when a Filter or Comparer
        /// is set. Refresh still sorts only when IsSorted is true.
        /// </summary>
        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            if (!_itemMonitoredProperties.Contains(propertyChangedEventArgs.PropertyName))
            {
                return;
            }

            if (!(sender is T))
            {
                return;
            }

            if (Filter == null && Comparer == null)
            {
                return;
            }

            Refresh();
        }
    }
}
