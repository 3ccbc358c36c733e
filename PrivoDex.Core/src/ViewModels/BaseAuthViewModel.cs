/*
 * Shared base for authentication screens. It resolves navigation, app config, message broker,
 * platform and tracking services from the MvvmCross IoC container when constructed. It also holds
 * the validation-error state each step shows: steps set HasValidationError and
 * ValidationErrorMessage, and the reset command clears both. The dismiss command does not close
 * views itself; it publishes an AwsAuthenticationPageDismissMessage carrying whether the wizard
 * was completed.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;

namespace PrivoDex.Core.ViewModels
{
    public abstract class BaseAuthViewModel : MvxViewModel
    {
        string _validationErrorMessage;
        bool _hasValidationError;


        public BaseAuthViewModel()
        {
            NavigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
            AppConfigManager = Mvx.IoCProvider.Resolve<IAppConfigManager>();
            MessageBroker = Mvx.IoCProvider.Resolve<IMessageBroker>();
            PlatformServices = Mvx.IoCProvider.Resolve<IPlatformServices>();
            TrackEventManager = Mvx.IoCProvider.Resolve<ITrackEventManager>();
        }


        #region Properties


        protected IMvxNavigationService NavigationService { get; }

        public IAppConfigManager AppConfigManager { get; }

        protected IMessageBroker MessageBroker { get; }

        protected IPlatformServices PlatformServices { get; }

        protected ITrackEventManager TrackEventManager { get; }

        public bool HasValidationError
        {
            get => _hasValidationError;
            protected set
            {
                // Setting the same value raises no notification, so repeated failures do not
                // re-fire bindings.
                if (_hasValidationError == value) return;

                _hasValidationError = value;
                RaisePropertyChanged(nameof(HasValidationError));
            }
        }

        public string ValidationErrorMessage
        {
            get => _validationErrorMessage;
            protected set
            {
                if (_validationErrorMessage == value) return;

                _validationErrorMessage = value;
                RaisePropertyChanged(nameof(ValidationErrorMessage));
            }
        }

        /// <summary>
        /// Users may dismiss the wizard only while the app is in open-access mode.
        /// </summary>
        public bool UserCanDismissWizard => AppConfigManager.IsOpenAccessMode;


        #endregion


        #region Command Properties


        /// <summary>
        /// The bool parameter marks completion: the verification-code step calls Execute(true)
        /// after a successful sign-in.
        /// </summary>
        public IMvxAsyncCommand<bool> DismissWizardCommand => new MvxAsyncCommand<bool>(DismissWizardCommand_Handler);

        public ICommand ResetValidationErrorCommand => new MvxAsyncCommand(ResetValidationErrorCommand_Handler);


        #endregion


        #region Helpers


        /// <summary>
        /// Lets derived steps run their request flows off the UI thread, as the verification-code
        /// step does.
        /// </summary>
        protected Task InvokeOnBackgroundThreadAsync(Func<Task> action) => InvocationHelper.InvokeOnBackgroundThreadAsync(action);

        private Task DismissWizardCommand_Handler(bool authWizardCompleted)
        {
            return MessageBroker.PublishAsync(new AwsAuthenticationPageDismissMessage(authWizardCompleted));
        }

        private Task ResetValidationErrorCommand_Handler()
        {
            HasValidationError = false;
            // Both the flag and the message are cleared, so the next error has to set its message
            // again.
            ValidationErrorMessage = null;

            return Task.CompletedTask;
        }


        #endregion
    }
}
