// Stand-in for MvvmCross.ViewModels.MvxObservableCollection<T>: an ObservableCollection with
// range operations that raise a single change notification.
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace MvvmCross.ViewModels
{
    /// <summary>
    /// Only ReplaceWith is here; MvvmCross also offers AddRange, RemoveRange and other range
    /// methods.
    /// </summary>
    public class MvxObservableCollection<T> : System.Collections.ObjectModel.ObservableCollection<T>
    {
        public MvxObservableCollection() { }

        public void ReplaceWith(IEnumerable<T> items)
        {
            var list = items?.ToList() ?? new List<T>();
            CheckReentrancy();
            Items.Clear();
            foreach (var item in list) Items.Add(item);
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
