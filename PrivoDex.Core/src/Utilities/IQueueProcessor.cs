using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Utilities
{
    /// <summary>
    /// Defines delegate for processing task
    /// </summary>
    public delegate Task ProcessItem<in T>(T item, CancellationTokenSource cancellationTokenSource);

    /// <summary>
    /// Defines a configurable (e.g. via SetProcessor method) queue processor.  Once Enqueue method has been invoked, the queue will be 
    /// continually processed until it is empty.  In order to dynamically add the starting behavior of the queue processor an internal
    /// timer is used (i.e. awake) to check for items added by the Enqueue method
    /// </summary>
    public interface IQueueProcessor<T>
    {
        /// <summary>
        /// Cancels the any processing events, clears the queue and returns its items 
        /// </summary>
        IEnumerable<T> CancelProcessing();
        /// <summary>
        /// Stores items in a queue to be processed with the processor
        /// </summary>
        void Enqueue(T item);
        /// <summary>
        /// Initializes thread that is used continually process the queue
        /// </summary>
        void SetProcessor(ProcessItem<T> processor);
    }
}
