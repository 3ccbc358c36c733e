using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Base view model for all views where security is viable using parameter and result object
    /// </summary>
    public abstract class BaseAuthViewModel<TParameter, TResult> : BaseAuthViewModelResult<TResult>, IMvxViewModel<TParameter, TResult>
    {
        #region IMvxViewModel presenting logic

        /// <summary>
        /// View model initialization based on single parameter passed to View Model 
        /// </summary>
        public abstract void Prepare(TParameter parameter);

        #endregion
    }
}
