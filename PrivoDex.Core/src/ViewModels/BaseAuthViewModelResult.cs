using System.Threading.Tasks;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Base view model for all authentication child views with generic result object
    /// </summary>
    public abstract class BaseAuthViewModelResult<TResult> : BaseAuthViewModel, IMvxViewModelResult<TResult>
    {
        #region IMvxViewModelResult implementation

        /// <summary>
        /// Close completion source, implenentation of this parameter is needed to enable awaiting of 
        /// cross platform navigation service async call for close <see cref="NavigationService.Close{TResult}"/> 
        /// </summary>
        public TaskCompletionSource<object> CloseCompletionSource { get; set; }

        #endregion


        #region BaseViewModel overrides

        /// <summary>
        /// Handles releasing of resources used by view model
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            if (viewFinishing && CloseCompletionSource != null && !CloseCompletionSource.Task.IsCompleted && !CloseCompletionSource.Task.IsFaulted)
            {
                CloseCompletionSource?.TrySetCanceled();
            }

            base.ViewDestroy(viewFinishing);
        }

        #endregion
    }
}
