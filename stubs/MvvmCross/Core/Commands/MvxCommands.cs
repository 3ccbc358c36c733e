// Stand-in for MvvmCross.Commands: IMvxCommand(<T>), IMvxAsyncCommand(<T>), MvxCommandBase,
// MvxCommand(<T>) and MvxAsyncCommand(<T>).
using System;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Base;
using MvvmCross.Binding.Extensions;
using MvvmCross.Logging;

namespace MvvmCross.Commands
{
    public interface IMvxCommand : ICommand
    {
        void RaiseCanExecuteChanged();
        void Execute();
        bool CanExecute();
    }

    public interface IMvxCommand<T> : IMvxCommand
    {
        void Execute(T parameter);
        bool CanExecute(T parameter);
    }

    /// <summary>
    /// MvvmCross's IMvxAsyncCommand also declares Cancel() for stopping a running execution. This
    /// stub and its MvxAsyncCommand classes have no cancellation: an ExecuteAsync call, once
    /// started, runs until its task finishes.
    /// </summary>
    public interface IMvxAsyncCommand : IMvxCommand
    {
        Task ExecuteAsync(object parameter = null);
        bool IsRunning { get; }
    }

    public interface IMvxAsyncCommand<T> : IMvxCommand<T>
    {
        Task ExecuteAsync(T parameter);
        bool IsRunning { get; }
    }

    /// <summary>Supplies CanExecuteChanged, raised on the main thread.</summary>
    public class MvxCommandBase
    {
        public event EventHandler CanExecuteChanged;

        public void RaiseCanExecuteChanged()
            => MvxMainThread.Run(() => CanExecuteChanged?.Invoke(this, EventArgs.Empty));

        protected static T ConvertParameter<T>(object parameter)
        {
            if (parameter is T typed) return typed;
            return (T)typeof(T).MakeSafeValue(parameter);
        }
    }

    public class MvxCommand : MvxCommandBase, IMvxCommand
    {
        readonly Action _execute;
        readonly Func<bool> _canExecute;

        public MvxCommand(Action execute, Func<bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => _canExecute == null || _canExecute();
        public bool CanExecute() => CanExecute(null);
        public void Execute(object parameter) { if (CanExecute(parameter)) _execute?.Invoke(); }
        public void Execute() => Execute(null);
    }

    public class MvxCommand<T> : MvxCommandBase, IMvxCommand<T>
    {
        readonly Action<T> _execute;
        readonly Func<T, bool> _canExecute;

        public MvxCommand(Action<T> execute, Func<T, bool> canExecute = null)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        public bool CanExecute(object parameter) => CanExecute(ConvertParameter<T>(parameter));
        public bool CanExecute() => CanExecute(null);
        public bool CanExecute(T parameter) => _canExecute == null || _canExecute(parameter);
        public void Execute(object parameter) => Execute(ConvertParameter<T>(parameter));
        public void Execute() => Execute(null);
        public void Execute(T parameter) { if (CanExecute(parameter)) _execute?.Invoke(parameter); }
    }

    /// <summary>
    /// Unless concurrent executions are allowed, CanExecute is false while running. Execute starts the task
    /// without waiting; its exceptions are logged. ExecuteAsync lets them through.
    /// </summary>
    public abstract class MvxAsyncCommandBase : MvxCommandBase
    {
        int _running;

        protected MvxAsyncCommandBase(bool allowConcurrentExecutions) { AllowConcurrentExecutions = allowConcurrentExecutions; }

        public bool AllowConcurrentExecutions { get; }

        public bool IsRunning => _running > 0;

        protected abstract bool CanExecuteImpl(object parameter);
        protected abstract Task ExecuteImpl(object parameter);

        public bool CanExecute(object parameter) => (AllowConcurrentExecutions || !IsRunning) && CanExecuteImpl(parameter);
        public bool CanExecute() => CanExecute(null);

        public void Execute(object parameter)
        {
            ExecuteAsync(parameter).ContinueWith(t => MvxLogHost.Default.Error(t.Exception?.GetBaseException(), "Async command failed"),
                TaskContinuationOptions.OnlyOnFaulted);
        }

        public void Execute() => Execute(null);

        public async Task ExecuteAsync(object parameter = null)
        {
            if (!CanExecute(parameter)) return;
            Interlocked.Increment(ref _running);
            RaiseCanExecuteChanged();
            try
            {
                await ExecuteImpl(parameter);
            }
            finally
            {
                Interlocked.Decrement(ref _running);
                RaiseCanExecuteChanged();
            }
        }
    }

    public class MvxAsyncCommand : MvxAsyncCommandBase, IMvxAsyncCommand
    {
        readonly Func<Task> _execute;
        readonly Func<bool> _canExecute;

        public MvxAsyncCommand(Func<Task> execute, Func<bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute();
        protected override Task ExecuteImpl(object parameter) => _execute?.Invoke() ?? Task.CompletedTask;
    }

    public class MvxAsyncCommand<T> : MvxAsyncCommandBase, IMvxAsyncCommand<T>
    {
        readonly Func<T, Task> _execute;
        readonly Func<T, bool> _canExecute;

        public MvxAsyncCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool allowConcurrentExecutions = false)
            : base(allowConcurrentExecutions)
        {
            _execute = execute;
            _canExecute = canExecute;
        }

        protected override bool CanExecuteImpl(object parameter) => _canExecute == null || _canExecute(ConvertParameter<T>(parameter));
        protected override Task ExecuteImpl(object parameter) => _execute?.Invoke(ConvertParameter<T>(parameter)) ?? Task.CompletedTask;

        public bool CanExecute(T parameter) => CanExecute((object)parameter);
        public void Execute(T parameter) => Execute((object)parameter);
        public Task ExecuteAsync(T parameter) => ExecuteAsync((object)parameter);
    }
}
