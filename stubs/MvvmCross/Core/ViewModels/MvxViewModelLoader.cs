// Stand-in for MvvmCross.ViewModels.IMvxViewModelLoader and its default implementation, which
// builds view models through the IoC container and prepares them.
using System;
using MvvmCross.Exceptions;
using MvvmCross.Navigation.EventArguments;

namespace MvvmCross.ViewModels
{
    public interface IMvxViewModelLoader
    {
        IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);

        IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null);
    }

    /// <summary>
    /// Loading constructs the view model (constructor injection) and calls Prepare (and
    /// Prepare(parameter)); Initialize is left to the caller (navigation starts it).
    /// An instance request that already carries a view model returns that instance.
    /// </summary>
    public class MvxViewModelLoader : IMvxViewModelLoader
    {
        public virtual IMvxViewModel LoadViewModel(MvxViewModelRequest request, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;
            var viewModel = Construct(request);
            viewModel.Prepare();
            return viewModel;
        }

        public virtual IMvxViewModel LoadViewModel<TParameter>(MvxViewModelRequest request, TParameter param, IMvxBundle savedState, IMvxNavigateEventArgs navigationArgs = null)
        {
            if (request is MvxViewModelInstanceRequest instanceRequest && instanceRequest.ViewModelInstance != null)
                return instanceRequest.ViewModelInstance;
            var viewModel = Construct(request);
            if (!(viewModel is IMvxViewModel<TParameter> withParameter))
                throw new MvxException($"{viewModel.GetType().FullName} does not take a parameter of type {typeof(TParameter).FullName}");
            viewModel.Prepare();
            withParameter.Prepare(param);
            return viewModel;
        }

        protected virtual IMvxViewModel Construct(MvxViewModelRequest request)
        {
            var type = request?.ViewModelType ?? throw new MvxException("Request has no view model type");
            if (type == typeof(MvxNullViewModel)) return new MvxNullViewModel();
            if (!typeof(IMvxViewModel).IsAssignableFrom(type))
                throw new MvxException($"{type.FullName} is not a view model");
            try
            {
                return (IMvxViewModel)Mvx.IoCProvider.IoCConstruct(type);
            }
            catch (Exception e)
            {
                throw new MvxException(e, $"Failed to construct and initialize ViewModel for type {type.FullName}: {e.Message}");
            }
        }
    }
}
