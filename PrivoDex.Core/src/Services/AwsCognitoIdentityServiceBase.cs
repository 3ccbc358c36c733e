/*
 * Abstract base for the Cognito-backed identity services, declaring the sign-up, sign-in, password
 * and session operations as abstract for subclasses and supplying two helpers they share. The
 * constructor resolves an event tracker from the MvvmCross IoC container, so ITrackEventManager
 * must be registered before any subclass is constructed.
 */
using PrivoDex.Core.ApiLib.Utilities;
using MvvmCross;
using System;

namespace PrivoDex.Core.Services
{
    public abstract class AwsCognitoIdentityServiceBase : IAwsCognitoIdentityService
    {
        private readonly ITrackEventManager _trackEventManager;

        public AwsCognitoIdentityServiceBase()
        {
            // Resolution happens once here, and every later TrackHandledException call reuses this
            // instance.
            _trackEventManager = Mvx.IoCProvider.Resolve<ITrackEventManager>();
        }

        protected void TrackHandledException(Exception e)
            => _trackEventManager.TrackHandledExceptionEvent(e);

        public abstract System.Threading.Tasks.Task<AwsAuthenticationResponse> ConfirmForgotPasswordAsync(string email, string confirmationCode, string newPassword);

        public abstract System.Threading.Tasks.Task<AwsAuthenticationResponse> ConfirmSignUpAsync(string email, string confirmationCode);

        public abstract System.Threading.Tasks.Task<AwsAuthenticationResponse> FederatedSignInAsync(string code);

        public abstract System.Threading.Tasks.Task<AwsAuthenticationResponse> ForgotPasswordAsync(string email);

        public abstract System.Threading.Tasks.Task<AwsAuthenticationResponse> RefreshSession(IAwsAuthenticationSession currentSession);

        public abstract System.Threading.Tasks.Task ResendConfirmationCode(string email);

        public abstract System.Threading.Tasks.Task<AwsAuthenticationResponse> ChangePassword(IAwsAuthenticationSession currentSession, string oldPassword, string newPassword);

        public abstract System.Threading.Tasks.Task<AwsAuthenticationResponse> SignInAsync(string email, string password);

        public abstract System.Threading.Tasks.Task<AwsAuthenticationResponse> SignUpAsync(string fullName, string email, string phoneNumber, string password);

        protected string EmailToUsername(string email)
            => $"Cognito_{email.Replace("@", "-")}";
    }
}
