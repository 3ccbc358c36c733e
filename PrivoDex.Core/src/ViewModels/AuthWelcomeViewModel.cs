/*
 * Offers the entry choice between signing in and signing up. Sign-in navigates directly. Sign-up
 * starts the shared wizard, then puts a privacy statement prompt in front of the first wizard step
 * whenever the remote config supplies a statement URL.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using PrivoDex.Core.ApiLib.Localization;

namespace PrivoDex.Core.ViewModels
{
    public class AuthWelcomeViewModel : BaseAuthWelcomeViewModel<AuthWelcomeViewModelParameter>
    {
        public AuthWelcomeViewModel()
        {
        }

        
        #region Command Properties


        public ICommand OpenSignInViewCommand => new MvxAsyncCommand(OpenSignInViewCommand_Handler);

        public ICommand OpenSignUpViewCommand => new MvxAsyncCommand(OpenSignUpViewCommand_Handler);


        #endregion


        #region Helpers


        private Task OpenSignInViewCommand_Handler() => NavigationService.Navigate<AuthSignInViewModel>();

        async private Task OpenSignUpViewCommand_Handler()
        {
            // This runs before the prompt, so it runs again on every re-entry after the user views
            // the statement.
            AuthWizardModel.StartSignUpWizard();

            // With no statement URL configured there is nothing to agree to, so the first wizard
            // step opens directly.
            if (string.IsNullOrEmpty(AppConfigManager.RemoteConfig.PrivacyStatementUrl))
            {
                NavigationService.Navigate<AuthSignUpFullNameViewModel>();
                return;
            }

            // The action sheet has Cancel, no destructive button and two options; the returned
            // choice is matched against the same localized strings.
            var choice = await PlatformServices.DialogProvider.DisplayActionSheet(LocalizationResources.PrivacyStatementPopupMessage,
                                                                            LocalizationResources.DialogButtonCancel,
                                                                            null,
                                                                            LocalizationResources.ConfirmButton,
                                                                            LocalizationResources.ViewPrivacyStatementButton);

            if (choice == LocalizationResources.ConfirmButton)
            {
                TrackEventManager.TrackAuthSignUpWizardEvent("Agreed to Privacy Policy Statement");

                NavigationService.Navigate<AuthSignUpFullNameViewModel>();
            }
            else if (choice == LocalizationResources.ViewPrivacyStatementButton)
            {
                TrackEventManager.TrackAuthSignUpWizardEvent("Opened Privacy Policy Statement");

                // Opens the HTML viewer and waits for it to close, then re-enters this handler so
                // the prompt appears again; this repeats until the user confirms or picks anything
                // else.
                await NavigationService.Navigate<HTMLViewerViewModel, string, bool>(AppConfigManager.RemoteConfig.PrivacyStatementUrl);
                await OpenSignUpViewCommand_Handler();
            }
            else
            {
                // Any other choice, including Cancel, leaves the user on the welcome screen.
                TrackEventManager.TrackAuthSignUpWizardEvent("Did Not Agree With Privacy Policy Statement");
            }
        }


        #endregion
    }
}
