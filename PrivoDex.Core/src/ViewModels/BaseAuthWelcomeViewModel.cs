using System;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Utilities;
using MvvmCross;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Base view model for intital view in AWS authentication wizard and for sign in view
    /// </summary>
    public abstract class BaseAuthWelcomeViewModel<TParameter> : BaseAuthViewModel<TParameter, bool> where TParameter : AuthWelcomeViewModelParameter
    {
        #region Construtors

        public BaseAuthWelcomeViewModel()
        {
            AuthWizardModel = Mvx.IoCProvider.Resolve<IAuthWizardModel>();
        }

        #endregion


        #region Presentation

        /// <summary>
        /// Gets url value of remote network image
        /// </summary>
        public string BrandImageUrl => AppConfigManager.RemoteConfig.GetRemoteAssetUrl("brandlogo.png");

        /// <summary>
        /// Indicates whether authentication context message is available
        /// </summary>
        public bool HasAuthenticationContextMessage => !string.IsNullOrEmpty(AuthenticationContextMessage);

        #endregion


        #region Properties

        /// <summary>
        /// Indicate whether wizard process should be triggered or not
        /// </summary>
        public bool IsWizardEntryView { get; private set; }

        /// <summary>
        /// Authentication context message to be display to the user 
        /// </summary>
        public string AuthenticationContextMessage { get; protected set; }

        protected IAuthWizardModel AuthWizardModel { get; }

        #endregion


        #region MVVM lifecycle

        /// <summary>
        /// Initialization logic after data source being assigned.
        /// </summary>
        public override void Prepare(TParameter parameter)
        {
            IsWizardEntryView = parameter.IsAuthenticationWizardEntryView;
            AuthenticationContextMessage = parameter.AuthenticationContextMessage;

            if (IsWizardEntryView)
            {
                AuthWizardModel.HostViewModelType = GetType();
                MessageBroker.Subscribe<AwsAuthenticationPageDismissMessage>(AwsAuthenticationPageDismissMessageHandler);
            }
        }

        /// <summary>
        /// Perform the work to impact security model after the view is fully visible to the user
        /// </summary>
        public override void ViewAppeared()
        {
            base.ViewAppeared();

            if (IsWizardEntryView)
            {
                AuthWizardModel.Reset();
            }
        }

        /// <summary>
        /// Handler to close authentication wizard from MVVMCross navigation service
        /// </summary>
        void AwsAuthenticationPageDismissMessageHandler(AwsAuthenticationPageDismissMessage message)
        {
            if (!message.AuthWizardCompleted)
            {
                switch (AuthWizardModel.WizardType)
                {
                    case AuthWizardType.SignUpWizard:
                        TrackEventManager.TrackAuthSignUpWizardEvent("Canceled");
                        break;

                    case AuthWizardType.ForgottenPasswordWizard:
                        TrackEventManager.TrackAuthPasswordResetWizardEvent("Canceled");
                        break;

                    default:
                        TrackEventManager.TrackAuthSignInEvent("Canceled");
                        break;
                }
            }

            MessageBroker.Unsubscribe<AwsAuthenticationPageDismissMessage>(AwsAuthenticationPageDismissMessageHandler);

            // The result tells the caller whether the wizard was completed.
            NavigationService.Close(this, message.AuthWizardCompleted);
        } 

        #endregion
    }

    /// <summary>
    /// Parameter object for BaseAuthWelcomeViewModel view model intiailization
    /// </summary>
    public class AuthWelcomeViewModelParameter
    {
        public AuthWelcomeViewModelParameter() : this(false)
        {
        }

        public AuthWelcomeViewModelParameter(bool isAuthenticationWizardEntryView) : this(isAuthenticationWizardEntryView, null)
        {
        }

        public AuthWelcomeViewModelParameter(bool isAuthenticationWizardEntryView, string authenticationContextMessage)
        {
            IsAuthenticationWizardEntryView = isAuthenticationWizardEntryView;
            AuthenticationContextMessage = authenticationContextMessage;
        }

        /// <summary>
        /// Indicate whether wizard process should be triggered or not
        /// </summary>
        public bool IsAuthenticationWizardEntryView { get; }

        /// <summary>
        /// Authentication context message to be display to the user 
        /// </summary>
        public string AuthenticationContextMessage { get; }
    }
}
