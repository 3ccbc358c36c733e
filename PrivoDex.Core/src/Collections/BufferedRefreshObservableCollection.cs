/*
 * Holds back its collection change notifications and releases them as one Reset on a repeating
 * platform timer. Every mutation only marks a change as pending, whether it comes from the locked
 * Add, Insert, Remove and Clear or from other base members. On each tick, a pending mark makes the
 * timer call OnCollectionChanged with null, the internal signal that clears the mark and raises
 * Reset. For example, with a 500 ms interval, three Adds in one window produce a single Reset at
 * the next tick.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using MvvmCross;

namespace PrivoDex.Core.Collections
{
    public class BufferedRefreshObservableCollection<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Written under the lock and read by the timer callback without it, hence volatile.
        /// </summary>
        private volatile bool _hasBufferedEvents;
        private readonly object _lockObject = new object();
        /// <summary>
        /// Read by the running timer on each tick, so a new value only takes effect at that timer's
        /// next tick.
        /// </summary>
        private TimeSpan _bufferProcessingInterval;

        public BufferedRefreshObservableCollection(TimeSpan bufferProcessingInterval)
        {
            Init(bufferProcessingInterval);
        }

        public BufferedRefreshObservableCollection(IEnumerable<T> collection, TimeSpan bufferProcessingInterval) : base(collection)
        {
            Init(bufferProcessingInterval);
        }

        public BufferedRefreshObservableCollection(IList<T> collection, TimeSpan bufferProcessingInterval) : base(collection)
        {
            Init(bufferProcessingInterval);
        }

        public TimeSpan BufferProcessingInterval
        {
            get => _bufferProcessingInterval;
            set
            {
                if (Equals(value, _bufferProcessingInterval))
                {
                    return;
                }

                _bufferProcessingInterval = value;
            }
        }

        /// <summary>
        /// These members hide the base ones rather than override them, so the lock applies only
        /// when they are called through this type.
        /// </summary>
        public new void Add(T item)
        {
            lock (_lockObject)
            {
                base.Add(item);
            }
        }

        public new void Insert(int index, T item)
        {
            lock (_lockObject)
            {
                base.Insert(index, item);
            }
        }

        public new void Remove(T item)
        {
            lock (_lockObject)
            {
                base.Remove(item);
            }
        }

        public new void Clear()
        {
            lock (_lockObject)
            {
                base.Clear();
            }
        }

        /// <summary>
        /// A null argument is the timer's release signal. A real event is dropped and only sets the
        /// pending mark, so subscribers never see individual Add or Remove details. Property change
        /// notifications from the base class are not held back.
        /// </summary>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            lock (_lockObject)
            {
                if (e == null)
                {
                    _hasBufferedEvents = false;
                    base.OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
                else
                {
                    _hasBufferedEvents = true;
                }
            }
        }

        private void Init(TimeSpan bufferProcessingInterval)
        {
            BufferProcessingInterval = bufferProcessingInterval;
            // Every constructor goes through here, so each instance starts its own timer when it
            // is created.
            StartEventReleaseTimer();
        }

        private void StartEventReleaseTimer()
        {
            // The interval is captured so the callback can tell whether BufferProcessingInterval
            // has changed since this timer started.
            TimeSpan currentBufferProcessingInterval = BufferProcessingInterval;
            // The callback holds the collection only weakly and stops once it has been collected.
            WeakReference<BufferedRefreshObservableCollection<T>> weakSelf = new WeakReference<BufferedRefreshObservableCollection<T>>(this);
            Mvx.IoCProvider.Resolve<IPlatformServices>().StartTimer(currentBufferProcessingInterval, () =>
            {
                if (!weakSelf.TryGetTarget(out BufferedRefreshObservableCollection<T> self))
                {
                    return false;
                }

                if (self._hasBufferedEvents)
                {
                    self.OnCollectionChanged(null);
                }

                // When the interval has changed, a new timer starts with the new value and this
                // callback returns false. Returning true keeps the current timer ticking.
                if (!Equals(currentBufferProcessingInterval, self.BufferProcessingInterval))
                {
                    self.StartEventReleaseTimer();
                    return false;
                }

                return true;
            });
        }
    }
}
