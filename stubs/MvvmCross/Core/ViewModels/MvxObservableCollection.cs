// Stand-in for MvvmCross.ViewModels.MvxObservableCollection<T>: an ObservableCollection with
// range operations that raise a single change notification.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace MvvmCross.ViewModels
{
    public class MvxObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public MvxObservableCollection() { }

        public MvxObservableCollection(IEnumerable<T> items) : base(items) { }

        public void AddRange(IEnumerable<T> items)
        {
            var list = items?.ToList() ?? new List<T>();
            if (list.Count == 0) return;
            CheckReentrancy();
            var start = Count;
            foreach (var item in list) Items.Add(item);
            RaiseCountAndIndexer();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, list, start));
        }

        public void ReplaceWith(IEnumerable<T> items)
        {
            var list = items?.ToList() ?? new List<T>();
            CheckReentrancy();
            Items.Clear();
            foreach (var item in list) Items.Add(item);
            RaiseCountAndIndexer();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveItems(IEnumerable<T> items)
        {
            var list = items?.ToList() ?? new List<T>();
            CheckReentrancy();
            var removed = list.Count(item => Items.Remove(item));
            if (removed == 0) return;
            RaiseCountAndIndexer();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        public void RemoveRange(int start, int count)
        {
            CheckReentrancy();
            for (var i = 0; i < count; i++) Items.RemoveAt(start);
            RaiseCountAndIndexer();
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        void RaiseCountAndIndexer()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }
    }
}
