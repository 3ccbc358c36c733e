/*
 * Polls a concurrent queue on a platform timer and hands queued items one at a time to a processor
 * delegate on a background thread. On each tick, the queue is checked only if a processor has been
 * set and no item is currently being processed. CheckQueue takes one item, marks processing as
 * active, gives the item its own CancellationTokenSource and awaits the processor, clearing both
 * afterwards. CancelProcessing cancels the item in progress and drains everything still queued,
 * returning those items to the caller.
 */
using PrivoDex.Core.ApiLib.Utilities.Platform;
using MvvmCross;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Utilities
{
    public class QueueProcessor<T> : IQueueProcessor<T>
    {
        /// <summary>
        /// The default polling interval is one second.
        /// </summary>
        public QueueProcessor() : this(TimeSpan.FromMilliseconds(1000))
        {
        }
        private readonly ConcurrentQueue<T> _queue = new ConcurrentQueue<T>();

        public QueueProcessor(TimeSpan interval)
        {
            // The timer starts in the constructor, so it ticks before SetProcessor is called.
            // Those ticks do nothing until a processor has been set.
            Mvx.IoCProvider.Resolve<IPlatformServices>().StartTimer(interval, () =>
            {
                if (_processor != null && !_processing)
                {
                    // Each tick starts at most one CheckQueue run, and each run handles one item,
                    // so the queue drains at no more than one item per interval.
                    InvocationHelper.InvokeOnBackgroundThreadAsync(CheckQueue);
                }

                return true;
            });
        }

        private ProcessItem<T> _processor;
        /// <summary>
        /// This flag is read on the timer callback and written on the background thread that runs
        /// CheckQueue.
        /// </summary>
        private volatile bool _processing;
        /// <summary>
        /// This source exists only while an item is being processed and is null at other times.
        /// </summary>
        private CancellationTokenSource _cancellationTokenSource;

        public void SetProcessor(ProcessItem<T> processor)
        {
            _processor = processor;
        }

        public void Enqueue(T item)
        {
            _queue.Enqueue(item);
        }

        public IEnumerable<T> CancelProcessing()
        {
            try
            {
                // The source can be disposed by CheckQueue's finally block right after it is read
                // here. Cancel would then throw ObjectDisposedException, which is ignored.
                _cancellationTokenSource?.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }

            T item;
            var items = new List<T>();

            // The item already handed to the processor is not returned. Null entries are dropped.
            while (_queue.TryDequeue(out item))
            {
                if (item != null)
                {
                    items.Add(item);
                }

            }

            return items;
        }

        private async Task CheckQueue()
        {
            // When the queue is empty, item stays at its default value. For reference types that
            // is null, and the run ends without touching any state.
            _queue.TryDequeue(out T item);

            if (item == null)
            {
                return;
            }

            _processing = true;
            _cancellationTokenSource = new CancellationTokenSource();

            try
            {
                await _processor(item, _cancellationTokenSource);
            }
            finally
            {
                // The finally block runs even if the processor throws, so the flag is always
                // cleared and later ticks can pick up the next item.
                _cancellationTokenSource.Dispose();
                _cancellationTokenSource = null;

                _processing = false;
            }
        }
    }
}
