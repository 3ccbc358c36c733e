/*
 * Pulls a ready-made view model out of a navigation request, and throws unless the request carries
 * an instance of the requested type.
 */
using System;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ApiLib.Extensions
{
    public static class MvxViewModelRequestExtensions
    {
        public static TViewModel GetViewModel<TViewModel>(this MvxViewModelRequest request) where TViewModel : IMvxViewModel
        {
            // Only instance requests hold a live view model, so any other request kind fails here.
            if (!(request is MvxViewModelInstanceRequest instanceRequest))
            {
                throw new Exception("Unable to resolve view model instance.");
            }
            if (!(instanceRequest.ViewModelInstance is TViewModel))
            {
                throw new Exception("Unable to resolve view model instance.");
            }
            return (TViewModel)instanceRequest.ViewModelInstance;
        }
    }
}
