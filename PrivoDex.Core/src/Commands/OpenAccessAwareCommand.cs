/*
 * Runs a command's action according to sign-in state. Outside open-access mode the authenticated
 * action runs at once. In open-access mode a home account goes through sign-in, and any other
 * account only gets an alert. After sign-in, success forces a scheduled refresh and runs the
 * authenticated action, while any other outcome runs the optional open-access action. Services are
 * resolved from the MvvmCross container when Execute runs, so they must be registered by then.
 */
using System;
using MvvmCross;
using MvvmCross.Commands;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Utilities;
using PrivoDex.Core.Models;
using System.Threading.Tasks;
using PrivoDex.Core.Services;

namespace PrivoDex.Core.Commands
{
    /// <summary>
    /// The parameter only reaches the CanExecute predicate; it never decides which action runs.
    /// </summary>
    public class OpenAccessAwareCommand : MvxCommandBase, IMvxCommand
    {
        /// <summary>
        /// Null means the command can always execute.
        /// </summary>
        private readonly Func<bool> _canExecute;
        private readonly Action _executeForAuthenticated;
        private readonly Action _executeForOpenAccess;
        /// <summary>
        /// Handed to the authentication service along with the token when sign-in is requested.
        /// </summary>
        private readonly string _authenticationContextMessage;

        /// <summary>
        /// This overload passes no predicate, so the command is always enabled.
        /// </summary>
        public OpenAccessAwareCommand(string authenticationContextMessage, Action executeForAuthenticated, Action executeForOpenAccess = null) : this(authenticationContextMessage, executeForAuthenticated, executeForOpenAccess, null)
        {
        }

        public OpenAccessAwareCommand(string authenticationContextMessage, Action executeForAuthenticated, Action executeForOpenAccess, Func<bool> canExecute)
        {
            _executeForAuthenticated = executeForAuthenticated;
            _executeForOpenAccess = executeForOpenAccess;
            _canExecute = canExecute;
            _authenticationContextMessage = authenticationContextMessage;
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute();
        }

        public bool CanExecute()
        {
            return CanExecute(null);
        }

        public void Execute(object parameter)
        {
            // The predicate is checked again here, so calling Execute without first asking
            // CanExecute still respects it.
            if (!CanExecute(parameter))
            {
                return;
            }

            // The selected account only matters in open-access mode. Otherwise the authenticated
            // action runs directly and may be null, in which case nothing happens.
            if (!AppConfigManager.Current.IsOpenAccessMode)
            {
                _executeForAuthenticated?.Invoke();
            }
            else if (Mvx.IoCProvider.Resolve<IAccountsModel>().SelectedAccount.IsHomeAccount)
            {
                // The returned task is not awaited, so Execute returns before sign-in completes
                // and the follow-up action runs later, in the continuation.
                ExecuteAuthentication();
            }
            else
            {
                IPlatformServices platformServices = Mvx.IoCProvider.Resolve<IPlatformServices>();
                IAppConfigManager appConfigManager = Mvx.IoCProvider.Resolve<IAppConfigManager>();

                // The alert is queued on the thread pool and not awaited. Its text embeds
                // ClubTypeText from the static config in lower case.
                Task.Run(() => platformServices.DialogProvider.DisplayAlert("", $"To do this, you first need to make this your home {appConfigManager.StaticConfig.ClubTypeText.ToLower()} (use the button in the settings menu).", "Ok"));
            }
        }

        public void Execute()
        {
            Execute(null);
        }

        private async Task ExecuteAuthentication()
        {
            ITrackEventManager trackEventManager = Mvx.IoCProvider.Resolve<ITrackEventManager>();
            trackEventManager.TrackAuthSignInEvent("Sign In Triggered by OpenAccessAwareCommand");
            // The service fills in this fresh token, and its State afterwards decides which action
            // runs.
            AuthenticationToken authenticationToken = new AuthenticationToken();
            await Mvx.IoCProvider.Resolve<IAuthenticationService>().GetAuthenticationToken(authenticationToken, _authenticationContextMessage);
            // Any state other than Authenticated, including cancellation, falls back to the
            // open-access action, which is skipped when null.
            if (authenticationToken.State != AuthenticationTokenState.Authenticated)
            {
                trackEventManager.TrackAuthSignInEvent("Sign In Triggered by OpenAccessAwareCommand Canceled");
                _executeForOpenAccess?.Invoke();
                return;
            }

            trackEventManager.TrackAuthSignInEvent("Sign In Triggered by OpenAccessAwareCommand Successful");
            Mvx.IoCProvider.Resolve<IScheduledRefreshController>().ForceRefresh();
            _executeForAuthenticated?.Invoke();
        }
    }
}
