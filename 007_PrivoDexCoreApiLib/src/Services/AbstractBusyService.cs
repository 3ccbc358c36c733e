using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Services
{
    public abstract class AbstractBusyService
    {
        private readonly ManualResetEventSlim _resetEvent;
        private volatile bool _isServiceReady;
        private Task _waitingTask;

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

            if (_waitingTask == null)
            {
                _waitingTask = Task.Run(() => _resetEvent.Wait());
            }

            await _waitingTask;
            _waitingTask = null;
            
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
