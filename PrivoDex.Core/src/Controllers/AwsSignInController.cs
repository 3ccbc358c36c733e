/*
 * Handles AWS Cognito authentication. The constructor subscribes to sign-out and registers
 * message-broker responders for sign-in, federated sign-in, sign-up, confirmation codes and
 * password reset. Each responder calls the identity service and returns its status, and successful
 * sign-ins are written to secure storage. DoAuthentication moves a token through its states. It
 * loads the stored session, refreshes it if it has expired, or opens the sign-in screens when no
 * valid session exists. After those screens it reads the session back from the same storage. That
 * storage, reached through the static helper, is the only state shared between the screens'
 * messages and the authentication flow.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Exceptions;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ViewModels;
using MvvmCross.Navigation;

namespace PrivoDex.Core.Controllers
{
    public class AwsSignInController : ISignInController
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IAwsCognitoIdentityService _awsCognitoIdentityService;
        private readonly IMessageBroker _messageBroker;
        private readonly ITrackEventManager _trackEventManager;

        public AwsSignInController(IMvxNavigationService navigationService,
                                   IAwsCognitoIdentityService awsCognitoIdentityService,
                                   IMessageBroker messageBroker,
                                   ITrackEventManager trackEventManager)
        {
            _navigationService = navigationService;
            _awsCognitoIdentityService = awsCognitoIdentityService;
            _messageBroker = messageBroker;
            _trackEventManager = trackEventManager;

            // Subscribe to auth events
            _messageBroker.Subscribe<SignOutMessage>(SignOutMessageHandler);
            // Each responder's handler returns a task of the given result type, which is the value
            // the sender gets back, unlike the fire-and-forget sign-out subscription.
            _messageBroker.RegisterResponder<AwsSignInMessage, AwsAuthenticaitonStatus>(AwsSignInMessageHandler);
            _messageBroker.RegisterResponder<AwsConfirmationCodeRequestMessage, bool>(AwsConfirmationCodeRequestMessageHandler);
            _messageBroker.RegisterResponder<AwsResetPasswordMessage, AwsAuthenticaitonStatus>(AwsResetPasswordMessageHandler);
            _messageBroker.RegisterResponder<AwsFederatedSignInMessage, AwsAuthenticaitonStatus>(AwsFederatedSignInMessageHandler);
            _messageBroker.RegisterResponder<AwsSignUpMessage, AwsAuthenticaitonStatus>(AwsSignUpMessageHandler);
        }

        /// <summary>
        /// Only IsValid is checked here, so an expired but otherwise valid stored session still
        /// counts. Any exception while reading storage wipes the stored session and reports false.
        /// </summary>
        public async Task<bool> CheckHasValidAuthenticatedSession()
        {
            try
            {
                var session = await AwsSessionSecureStorageHelper.GetSession().ConfigureAwait(false);
                return session.IsValid;
            }
            catch (Exception)
            {
                AwsSessionSecureStorageHelper.DeleteSession();
                return false;
            }
        }

        public async Task DoAuthentication(IAuthenticationToken token, string authenticationContextMessage)
        {
            // Set before the first await. The token ends in one of four outcomes: Authenticated,
            // reset, Canceled or Failed.
            token.State = AuthenticationTokenState.Authenticating;
            try
            {
                var session = await GetSession(authenticationContextMessage).ConfigureAwait(false);

                // A session can still be invalid after the flow, for example when the screens
                // returned true but nothing was stored. The token is then reset rather than marked
                // Failed, and storage is left as it is.
                if (!session.IsValid)
                {
                    token.Reset();
                    return;
                }

                // Set the user session
                token.TokenType = session.TokenType;
                token.AccessToken = session.AccessToken;
                token.State = AuthenticationTokenState.Authenticated;
            }
            catch (AuthWizardCanceledException)
            {
                // Canceling the sign-in screens is reported apart from other errors, but both
                // paths clear the stored session.
                AwsSessionSecureStorageHelper.DeleteSession();
                token.State = AuthenticationTokenState.Canceled;
            }
            catch (Exception)
            {
                AwsSessionSecureStorageHelper.DeleteSession();
                token.State = AuthenticationTokenState.Failed;
            }
        }

        /*
         * SECTION:
         * helper methods
         */

        private async Task<IAwsAuthenticationSession> GetSession(string authenticationContextMessage)
        {
            // There are three cases: no valid session prompts the user, a valid unexpired session
            // is returned as it is, and an expired session is refreshed.
            var session = await AwsSessionSecureStorageHelper.GetSession().ConfigureAwait(false);

            // 1) No session found.
            if (!session.IsValid)
            {
                return await GetNewSession(authenticationContextMessage).ConfigureAwait(false);
            }


            // 2) Session is valid but not expired.
            if (!session.IsExpired)
            {
                return session;
            }

            // 3) Session expired. Refresh the Id and Access tokens using the Refresh token.
            var result = await _awsCognitoIdentityService.RefreshSession(session).ConfigureAwait(false);
            // Success and RefreshSessionInvalidTokenError both store and return the refresh
            // result. InvalidSession and RefreshSessionNotAuthorizedError fall back to prompting
            // the user. Any other status returns the expired stored session unchanged.
            switch (result.Status)
            {
                // Update the existing session with the updated Id, and Access token and use it.
                case AwsAuthenticaitonStatus.Success:

                // Refresh token is no longer valid, so use the session we first got with an invalid refresh token
                case AwsAuthenticaitonStatus.RefreshSessionInvalidTokenError:
                    await AwsSessionSecureStorageHelper.SetSession(result).ConfigureAwait(false);
                    return result;

                // cognito will throw a not authorized exception
                case AwsAuthenticaitonStatus.InvalidSession:
                case AwsAuthenticaitonStatus.RefreshSessionNotAuthorizedError:
                    return await GetNewSession(authenticationContextMessage).ConfigureAwait(false);
                default:
                    return session;
            }
        }

        private async Task<IAwsAuthenticationSession> GetNewSession(string authenticationContextMessage)
        {
            // Show the prompt to login or sign up
            var viewModelRequest = new AuthWelcomeViewModelParameter(true, authenticationContextMessage);

            // In invite-only mode the welcome screen is skipped and the sign-in screen opens
            // directly. Both screens take the same parameter and return whether the user
            // authenticated.
            var authenticated = AppConfigManager.Current.RemoteConfig.IsInviteOnlyMode ? await _navigationService.Navigate<AuthSignInViewModel, AuthWelcomeViewModelParameter, bool>(viewModelRequest) : await _navigationService.Navigate<AuthWelcomeViewModel, AuthWelcomeViewModelParameter, bool>(viewModelRequest);

            if (!authenticated)
            {
                // DoAuthentication turns this exception into the Canceled token state.
                throw new AuthWizardCanceledException();
            }

            // The screens do not hand back a session. This reads whatever the sign-in responders
            // saved while the screens were open.
            return await AwsSessionSecureStorageHelper.GetSession().ConfigureAwait(false);
        }

        /*
         * SECTION:
         * message handler
         */

        private void SignOutMessageHandler(SignOutMessage message)
        {
            // The event is tracked before the stored session is deleted.
            _trackEventManager.TrackAuthSignInEvent("Signed out");
            AwsSessionSecureStorageHelper.DeleteSession();
        }

        private async Task<AwsAuthenticaitonStatus> AwsSignInMessageHandler(AwsSignInMessage message)
        {
            // The email is lowercased here, as in every other handler that takes one. Only a
            // Success response is persisted, and any other status is passed back to the sender
            // unchanged.
            var response = await _awsCognitoIdentityService.SignInAsync(message.Email.ToLower(), message.Password)
                                                                     .ConfigureAwait(false);

            if (response.Status == AwsAuthenticaitonStatus.Success)
            {
                // Save the authenticated session.
                await AwsSessionSecureStorageHelper.SetSession(response).ConfigureAwait(false);

                return response.Status;
            }

            return response.Status;
        }

        private async Task<AwsAuthenticaitonStatus> AwsFederatedSignInMessageHandler(AwsFederatedSignInMessage message)
        {
            var response = await _awsCognitoIdentityService.FederatedSignInAsync(message.AuthorizationCode)
                                                                     .ConfigureAwait(false);

            if (response.Status == AwsAuthenticaitonStatus.Success)
            {
                // Save the authenticated session.
                await AwsSessionSecureStorageHelper.SetSession(response).ConfigureAwait(false);
            }

            return response.Status;
        }

        private async Task<bool> AwsConfirmationCodeRequestMessageHandler(AwsConfirmationCodeRequestMessage message) // MOB-654
        {
            // A reason other than these two does nothing. The handler returns true whatever the
            // service call produced.
            switch (message.Reason)
            {
                case AwsConfirmationCodeReason.ResetPassoword:
                    await _awsCognitoIdentityService.ForgotPasswordAsync(message.Email.ToLower()).ConfigureAwait(false);
                    break;
                case AwsConfirmationCodeReason.VerifyEmailForNewAccount:
                    await _awsCognitoIdentityService.ResendConfirmationCode(message.Email.ToLower()).ConfigureAwait(false);
                    break;
            }

            return true;
        }

        private async Task<AwsAuthenticaitonStatus> AwsResetPasswordMessageHandler(AwsResetPasswordMessage message) // MOB-654
        {
            // Only the status is returned. No session is stored by a password reset.
            var response = await _awsCognitoIdentityService.ConfirmForgotPasswordAsync(message.Email.ToLower(), message.ConfirmationCode, message.Password);

            return response.Status;
        }

        private async Task<AwsAuthenticaitonStatus> AwsSignUpMessageHandler(AwsSignUpMessage message)
        {
            // Neither action stores a session. Any action other than SignUp, including unknown
            // values, is treated as confirming the code.
            switch (message.Action)
            {
                // 1) Do the sign up network call.
                case AwsSignUpAction.SignUp:
                    var signUpResult = await _awsCognitoIdentityService.SignUpAsync(message.FullName, message.Email.ToLower(), message.PhoneNumber, message.Password)
                                                                      .ConfigureAwait(false);

                    return signUpResult.Status;

                // 2) Check the user's confirmation code
                case AwsSignUpAction.ConfirmSignUp:
                default:
                    var confirmSignUpResult = await _awsCognitoIdentityService.ConfirmSignUpAsync(message.Email.ToLower(), message.ConfirmationCode)
                                                                             .ConfigureAwait(false);

                    return confirmSignUpResult.Status;
            }
        }
    }
}
