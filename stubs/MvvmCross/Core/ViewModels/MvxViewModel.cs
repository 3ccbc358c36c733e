// Stand-in for MvvmCross.ViewModels view-model types: IMvxViewModel (+<TParameter>,
// <TParameter,TResult>), IMvxViewModelResult<TResult>, MvxViewModel (+generics),
// MvxViewModelResult<TResult> and MvxNullViewModel, with the view lifecycle callbacks.
using System.Linq;
using System.Threading.Tasks;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModel
    {
        void ViewCreated();
        void ViewAppearing();
        void ViewAppeared();
        void ViewDisappearing();
        void ViewDisappeared();
        void ViewDestroy(bool viewFinishing = true);
        void Prepare();
        Task Initialize();

        /// <summary>The running (or finished) Initialize task started by navigation.</summary>
        Task InitializeTask { get; set; }
    }

    public interface IMvxViewModel<TParameter> : IMvxViewModel
    {
        void Prepare(TParameter parameter);
    }

    public interface IMvxViewModelResult<TResult> : IMvxViewModel
    {
        TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public interface IMvxViewModel<TParameter, TResult> : IMvxViewModel<TParameter>, IMvxViewModelResult<TResult>
    {
    }

    public abstract class MvxViewModel : MvxNotifyPropertyChanged, IMvxViewModel
    {
        protected MvxViewModel() { }

        /// <summary>
        /// InitializeTask is a plain Task in this stub, where MvvmCross types it as an
        /// MvxNotifyTask.
        /// </summary>
        public Task InitializeTask { get; set; }

        public virtual void ViewCreated() { }
        public virtual void ViewAppearing() { }
        public virtual void ViewAppeared() { }
        public virtual void ViewDisappearing() { }
        public virtual void ViewDisappeared() { }

        /// <summary>
        /// A view model awaited for a result whose view goes away for good without a result
        /// makes the awaiting navigation finish with the default result.
        /// </summary>
        public virtual void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing) MvxViewModelResults.CancelPendingResult(this);
        }

        public virtual void Prepare() { }

        public virtual Task Initialize() => Task.CompletedTask;
    }

    public abstract class MvxViewModel<TParameter> : MvxViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public abstract class MvxViewModelResult<TResult> : MvxViewModel, IMvxViewModelResult<TResult>
    {
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }
    }

    public abstract class MvxViewModel<TParameter, TResult> : MvxViewModelResult<TResult>, IMvxViewModel<TParameter, TResult>
    {
        public abstract void Prepare(TParameter parameter);
    }

    public class MvxNullViewModel : MvxViewModel
    {
    }

    /// <summary>Reaches CloseCompletionSource of any IMvxViewModelResult&lt;T&gt; without knowing T.</summary>
    public static class MvxViewModelResults
    {
        public static TaskCompletionSource<object> GetCloseCompletionSource(IMvxViewModel viewModel)
        {
            var resultInterface = viewModel?.GetType().GetInterfaces()
                .FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IMvxViewModelResult<>));
            return resultInterface?.GetProperty(nameof(IMvxViewModelResult<object>.CloseCompletionSource))?.GetValue(viewModel) as TaskCompletionSource<object>;
        }

        public static void CancelPendingResult(IMvxViewModel viewModel)
        {
            var source = GetCloseCompletionSource(viewModel);
            if (source != null && !source.Task.IsCompleted) source.TrySetCanceled();
        }
    }
}
