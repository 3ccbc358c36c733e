/*
 * Binds the sign-up wizard's full-name step to the shared AuthWizardModel. FullName reads and
 * writes straight through to that model. The model's PropertyChanged events are relayed so the
 * view refreshes both the field and the next-step command whenever the name changes. The
 * subscription is added in the constructor, re-added on each appearance and dropped when the view
 * disappears. Moving on to the email step is allowed only once the name is non-empty.
 */
using System.ComponentModel;
using System.Windows.Input;
using MvvmCross.Commands;

namespace PrivoDex.Core.ViewModels
{
    public class AuthSignUpFullNameViewModel : BaseAuthWizardViewModel
    {
        public AuthSignUpFullNameViewModel()
        {
            AuthWizardModel.PropertyChanged += AuthWizardModel_PropertyChanged;
        }

        ~AuthSignUpFullNameViewModel()
        {
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
        }


        #region Properties


        public string FullName
        {
            get => AuthWizardModel.FullName;
            set => AuthWizardModel.FullName = value;
        }


        #endregion


        #region Command Properties


        /// <summary>
        /// Each read builds a new command, so raising PropertyChanged for this name makes bindings
        /// fetch a fresh command whose CanExecute re-reads FullName.
        /// </summary>
        public ICommand OpenNextStepCommand => new MvxAsyncCommand(() => NavigationService.Navigate<AuthEmailViewModel>(),
                                                                   () => !string.IsNullOrEmpty(FullName));

        public ICommand CancelStepCommand => new MvxAsyncCommand(() => NavigationService.Close(this));


        #endregion


        public override void ViewAppearing()
        {
            base.ViewAppearing();

            // Removing before adding keeps exactly one subscription, whether the constructor's
            // handler is still attached or the view is reappearing after ViewDisappeared removed
            // it.
            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
            AuthWizardModel.PropertyChanged += AuthWizardModel_PropertyChanged;
            RaisePropertyChanged(nameof(FullName));
            RaisePropertyChanged(nameof(OpenNextStepCommand));
        }

        public override void ViewDisappeared()
        {
            base.ViewDisappeared();

            AuthWizardModel.PropertyChanged -= AuthWizardModel_PropertyChanged;
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();

            TrackEventManager.TrackAuthSignUpWizardEvent("Enter Name");
        }


        #region Helpers


        private void AuthWizardModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only FullName changes are relayed; other wizard properties changing do not touch
            // this step's bindings.
            if (e.PropertyName.Equals(nameof(AuthWizardModel.FullName)))
            {
                RaisePropertyChanged(nameof(FullName));
                RaisePropertyChanged(nameof(OpenNextStepCommand));
                return;
            }
        }


        #endregion
    }
}
