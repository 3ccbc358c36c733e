// Stand-in for MvvmCross.Navigation: IMvxNavigationService, the working MvxNavigationService
// and the navigate event arguments (MvvmCross.Navigation.EventArguments).
using System;
using System.Threading.Tasks;
using MvvmCross.Base;
using MvvmCross.Logging;
using MvvmCross.Navigation.EventArguments;
using MvvmCross.Presenters;
using MvvmCross.ViewModels;

namespace MvvmCross.Navigation.EventArguments
{
    public enum NavigationMode { None, Show, Close }

    public interface IMvxNavigateEventArgs
    {
        IMvxViewModel ViewModel { get; set; }
        NavigationMode Mode { get; set; }
        bool Cancel { get; set; }
    }

    public class MvxNavigateEventArgs : EventArgs, IMvxNavigateEventArgs
    {
        public MvxNavigateEventArgs(NavigationMode mode) { Mode = mode; }

        public MvxNavigateEventArgs(IMvxViewModel viewModel, NavigationMode mode) : this(mode) { ViewModel = viewModel; }

        public IMvxViewModel ViewModel { get; set; }
        public NavigationMode Mode { get; set; }
        public bool Cancel { get; set; }
    }

    public delegate void BeforeNavigateEventHandler(object sender, IMvxNavigateEventArgs e);
    public delegate void AfterNavigateEventHandler(object sender, IMvxNavigateEventArgs e);
    public delegate void BeforeCloseEventHandler(object sender, IMvxNavigateEventArgs e);
    public delegate void AfterCloseEventHandler(object sender, IMvxNavigateEventArgs e);
}

namespace MvvmCross.Navigation
{
    public interface IMvxNavigationService
    {
        event BeforeNavigateEventHandler BeforeNavigate;
        event AfterNavigateEventHandler AfterNavigate;
        event BeforeCloseEventHandler BeforeClose;
        event AfterCloseEventHandler AfterClose;

        Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel;
        Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel<TParameter>;
        Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel<TParameter, TResult>;
        Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null);
        Task<bool> ChangePresentation(MvxPresentationHint hint);
        Task<bool> Close(IMvxViewModel viewModel);
        Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result);
    }

    /// <summary>
    /// Builds the view model (loader: IoC construction, Prepare, Prepare(parameter)), starts
    /// Initialize, raises BeforeNavigate, hands an instance request to the registered
    /// IMvxViewPresenter on the main thread, awaits Initialize and raises AfterNavigate.
    /// </summary>
    public class MvxNavigationService : IMvxNavigationService
    {
        public MvxNavigationService(IMvxViewModelLoader viewModelLoader)
        {
            ViewModelLoader = viewModelLoader;
        }

        public event BeforeNavigateEventHandler BeforeNavigate;
        public event AfterNavigateEventHandler AfterNavigate;
        public event BeforeCloseEventHandler BeforeClose;
        public event AfterCloseEventHandler AfterClose;

        protected IMvxViewModelLoader ViewModelLoader { get; }

        protected virtual IMvxViewPresenter ViewPresenter
            => Mvx.IoCProvider.TryResolve<IMvxViewPresenter>(out var presenter) ? presenter : null;

        protected static MvxViewModelInstanceRequest CreateRequest(Type viewModelType, IMvxBundle presentationBundle)
            => new MvxViewModelInstanceRequest(viewModelType)
            {
                PresentationValues = presentationBundle?.Data ?? new System.Collections.Generic.Dictionary<string, string>()
            };

        public virtual Task<bool> Navigate<TViewModel>(IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel
            => Navigate(typeof(TViewModel), presentationBundle);

        public virtual Task<bool> Navigate(Type viewModelType, IMvxBundle presentationBundle = null)
        {
            var request = CreateRequest(viewModelType, presentationBundle);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, null);
            return Navigate(request, request.ViewModelInstance);
        }

        public virtual Task<bool> Navigate<TViewModel, TParameter>(TParameter param, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel<TParameter>
        {
            var request = CreateRequest(typeof(TViewModel), presentationBundle);
            request.ViewModelInstance = ViewModelLoader.LoadViewModel(request, param, null);
            return Navigate(request, request.ViewModelInstance);
        }

        public virtual async Task<TResult> Navigate<TViewModel, TParameter, TResult>(TParameter param, IMvxBundle presentationBundle = null) where TViewModel : IMvxViewModel<TParameter, TResult>
        {
            var request = CreateRequest(typeof(TViewModel), presentationBundle);
            var viewModel = (IMvxViewModel<TParameter, TResult>)ViewModelLoader.LoadViewModel(request, param, null);
            request.ViewModelInstance = viewModel;
            var closeCompletionSource = new TaskCompletionSource<object>();
            viewModel.CloseCompletionSource = closeCompletionSource;

            if (!await Navigate(request, viewModel))
                return default;
            try
            {
                return await closeCompletionSource.Task is TResult result ? result : default;
            }
            catch (OperationCanceledException)
            {
                return default;
            }
        }

        protected virtual async Task<bool> Navigate(MvxViewModelRequest request, IMvxViewModel viewModel)
        {
            if (viewModel.InitializeTask == null)
                viewModel.InitializeTask = StartInitialize(viewModel);

            var args = new MvxNavigateEventArgs(viewModel, NavigationMode.Show);
            OnBeforeNavigate(args);
            if (args.Cancel) return false;

            var shown = await OnMainThread(presenter => presenter.Show(request));

            try
            {
                await viewModel.InitializeTask;
            }
            catch (Exception e)
            {
                MvxLogHost.GetLog(nameof(MvxNavigationService)).Error(e, $"Initialize of {viewModel.GetType().Name} failed");
            }

            OnAfterNavigate(args);
            return shown;
        }

        static Task StartInitialize(IMvxViewModel viewModel)
        {
            Task task;
            try
            {
                task = viewModel.Initialize() ?? Task.CompletedTask;
            }
            catch (Exception e)
            {
                task = Task.FromException(e);
            }
            return task;
        }

        public virtual Task<bool> ChangePresentation(MvxPresentationHint hint)
            => OnMainThread(presenter => presenter.ChangePresentation(hint));

        public virtual async Task<bool> Close(IMvxViewModel viewModel)
        {
            var args = new MvxNavigateEventArgs(viewModel, NavigationMode.Close);
            OnBeforeClose(args);
            if (args.Cancel) return false;

            var closed = await OnMainThread(presenter => presenter.Close(viewModel));
            if (closed) MvxViewModelResults.CancelPendingResult(viewModel);

            OnAfterClose(args);
            return closed;
        }

        /// <summary>Closes the view model, then completes its awaiting navigation with the result.</summary>
        public virtual async Task<bool> Close<TResult>(IMvxViewModelResult<TResult> viewModel, TResult result)
        {
            var closeCompletionSource = viewModel.CloseCompletionSource;
            viewModel.CloseCompletionSource = null;
            if (await Close((IMvxViewModel)viewModel))
            {
                closeCompletionSource?.TrySetResult(result);
                return true;
            }
            viewModel.CloseCompletionSource = closeCompletionSource;
            return false;
        }

        /// <summary>Runs a presenter call on the main thread; without a presenter it reports success.</summary>
        protected async Task<bool> OnMainThread(Func<IMvxViewPresenter, Task<bool>> call)
        {
            var presenter = ViewPresenter;
            // Without a registered presenter this stub shows nothing and still reports success, so
            // navigation runs only the view-model lifecycle and its events. MvvmCross itself hands
            // the request to its view dispatcher to show the view model.
            if (presenter == null) return true;
            var result = false;
            await MvxMainThread.AsyncDispatcher.ExecuteOnMainThreadAsync(async () => { result = await call(presenter); }, false);
            return result;
        }

        protected virtual void OnBeforeNavigate(IMvxNavigateEventArgs args) => BeforeNavigate?.Invoke(this, args);
        protected virtual void OnAfterNavigate(IMvxNavigateEventArgs args) => AfterNavigate?.Invoke(this, args);
        protected virtual void OnBeforeClose(IMvxNavigateEventArgs args) => BeforeClose?.Invoke(this, args);
        protected virtual void OnAfterClose(IMvxNavigateEventArgs args) => AfterClose?.Invoke(this, args);
    }
}
