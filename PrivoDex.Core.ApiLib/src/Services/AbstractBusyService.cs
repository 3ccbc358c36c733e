/*
 * Keeps a ready/busy flag that subclasses toggle, and lets callers await the ready state. The
 * object starts ready; ServiceIsBusy blocks waiters and ServiceIsReady releases them.
 */
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Services
{
    public abstract class AbstractBusyService
    {
        private readonly ManualResetEventSlim _resetEvent;
        private volatile bool _isServiceReady;
        private Task _waitingTask;
        private readonly object _waitingTaskLock = new object();

        protected AbstractBusyService()
        {
            _resetEvent = new ManualResetEventSlim();
            ServiceIsReady();
        }

        public async Task<bool> WaitForServiceReady()
        {
            if (_isServiceReady)
            {
                return true;
            }

            Task waitingTask;
            lock (_waitingTaskLock)
            {
                // Concurrent waiters share one Task.Run that blocks a pool thread on the event; a
                // new one is made only when none exists or the last has finished.
                if (_waitingTask == null || _waitingTask.IsCompleted)
                {
                    _waitingTask = Task.Run(() => _resetEvent.Wait());
                }

                waitingTask = _waitingTask;
            }

            await waitingTask;
            // Clears the shared task only if it is still the one just awaited, so a newer waiter's
            // task is never dropped.
            Interlocked.CompareExchange(ref _waitingTask, null, waitingTask);
            
            return true;
        }
		
        protected void ServiceIsReady()
        {
            _resetEvent.Set();
            _isServiceReady = true;
        }
		
        protected void ServiceIsBusy()
        {
            _resetEvent.Reset();
            _isServiceReady = false;
        }
    }
}
