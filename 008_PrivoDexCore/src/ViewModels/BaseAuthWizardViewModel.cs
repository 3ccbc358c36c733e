using System;
using System.ComponentModel;
using PrivoDex.Core.Attributes;
using PrivoDex.Core.Models;
using MvvmCross;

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
            AuthWizardModel.PropertyChanged += AuthWizardModel_PropertyChanged;
        }

        ~BaseAuthWizardViewModel()
        {
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
        } 

        #endregion


        #region Properties

        public int TotalStepCount => AuthWizardModel.TotalStepCount;

        public int CurrentStepIndex => AuthWizardModel.CurrentStepIndex;

        public Type HostViewModelType => AuthWizardModel.HostViewModelType;

        protected IAuthWizardModel AuthWizardModel { get; } 

        #endregion

        #region Model event handlers

        void AuthWizardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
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
