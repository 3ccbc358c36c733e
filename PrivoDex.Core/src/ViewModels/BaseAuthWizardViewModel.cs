/*
 * Gives each authentication wizard step view model the shared wizard model from the IoC container,
 * and exposes its total step count, current step index and host view model type. The constructor
 * weakly subscribes to the model's property changes and re-raises TotalStepCount and
 * CurrentStepIndex changes under this view model's own names so bindings refresh; other property
 * names are ignored. The finalizer disposes that subscription.
 */
using System;
using System.ComponentModel;
using PrivoDex.Core.Attributes;
using PrivoDex.Core.Models;
using MvvmCross;
using MvvmCross.WeakSubscription;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Base view model for authentication wizard visual views
    /// </summary>
    [AuthWizardStep]
    public abstract class BaseAuthWizardViewModel : BaseAuthViewModel
    {
       #region Constructors

        public BaseAuthWizardViewModel()
        {
            AuthWizardModel = Mvx.IoCProvider.Resolve<IAuthWizardModel>();
            // WeakSubscribe from MvvmCross returns a token. Disposing the token detaches the
            // handler, so it is kept in a field for the finalizer.
            _authWizardModelSubscription = AuthWizardModel.WeakSubscribe(AuthWizardModel_PropertyChanged);
        }

        ~BaseAuthWizardViewModel()
        {
            // The null-conditional covers a constructor that threw before the field was assigned.
            _authWizardModelSubscription?.Dispose();
        } 

        #endregion


        #region Properties

        public int TotalStepCount => AuthWizardModel.TotalStepCount;

        public int CurrentStepIndex => AuthWizardModel.CurrentStepIndex;

        public Type HostViewModelType => AuthWizardModel.HostViewModelType;

        protected IAuthWizardModel AuthWizardModel { get; } 

        private readonly IDisposable _authWizardModelSubscription;

        #endregion

        #region Model event handlers

        void AuthWizardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The model's property names must match this class's names, because nameof here yields
            // this class's property names.
            if (e.PropertyName.Equals(nameof(TotalStepCount)))
            {
                RaisePropertyChanged(nameof(TotalStepCount));
            }
            else if (e.PropertyName.Equals(nameof(CurrentStepIndex)))
            {
                RaisePropertyChanged(nameof(CurrentStepIndex));
            }
        }

        #endregion
    }
}
