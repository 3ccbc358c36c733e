/*
 * Obtains authentication tokens through the sign-in controller and keeps the global open-access
 * flag in line with the result. A token that is null or already Authenticated is returned at once.
 * Otherwise sign-in runs under a one-slot semaphore so that only one authentication runs at a
 * time, and afterwards IsOpenAccessMode is set to the opposite of whether a valid session now
 * exists.
 */
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.Services
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly ISignInController _signInController;

        /// <summary>
        /// Initial count 1, so it works as an async mutex around DoAuthentication.
        /// </summary>
        private readonly SemaphoreSlim _semathore = new SemaphoreSlim(1);
        
        public AuthenticationService(ISignInController awsSignInController)
        {
            _signInController = awsSignInController;
        }
        
        public Task<bool> CheckIsAuthenticated()
        {
            return _signInController.CheckHasValidAuthenticatedSession();
        }
        
        public Task GetAuthenticationToken(IAuthenticationToken token)
        {
            return GetAuthenticationToken(token, null);
        }

        public async Task GetAuthenticationToken(IAuthenticationToken token, string authenticationContextMessage)
        {
            if (token == null)
                return;
            
            // This check happens before waiting, so two callers holding the same unauthenticated
            // token each run DoAuthentication in turn.
            if (token.State == AuthenticationTokenState.Authenticated)
                return;

            await _semathore.WaitAsync();
            try
            {
                await _signInController.DoAuthentication(token, authenticationContextMessage);
            
                var isAuthenticated = await CheckIsAuthenticated();
                // A failed sign-in switches the app into open-access mode.
                AppConfigManager.Current.IsOpenAccessMode = !isAuthenticated;
            }
            finally
            {
                // Released in finally so that a throwing sign-in cannot block later callers.
                _semathore.Release();
            }
        }

        public Task InitOpenAccess()
        {
            AppConfigManager.Current.IsOpenAccessMode = true;
            return Task.CompletedTask;
        }

        public Task InitSecureAccess()
        {
            AppConfigManager.Current.IsOpenAccessMode = false;
            return Task.CompletedTask;
        }
    }
}
