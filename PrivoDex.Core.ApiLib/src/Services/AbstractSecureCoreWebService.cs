/*
 * Adds token authentication to AbstractCoreWebService: a subclass supplies the token object,
 * Authenticate has IAuthenticationService fill it, and later requests carry an Authorization
 * header while the token is in the Authenticated state. SignOut only resets the token.
 */
using System;
using System.Net.Http.Headers;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;

namespace PrivoDex.Core.ApiLib.Services
{
    public abstract class AbstractSecureCoreWebService : AbstractCoreWebService, ISecureCoreWebService
    {
		
        public AbstractSecureCoreWebService(object parent, ILogManager logManager, ITrackEventManager trackEventManager, IHttpClientFactory httpClientFactory, ICoreWebServiceConfiguration serviceConfiguration, IAuthenticationService authenticationService, TimeSpan requestTimeout = default(TimeSpan))
            : base(parent, logManager, trackEventManager, httpClientFactory, serviceConfiguration, requestTimeout)
        {
            AuthenticationService = authenticationService;
            // CreateAuthenticationToken runs after the base constructor but before any derived
            // constructor body, so overrides must not rely on fields that a derived constructor
            // sets.
            AuthenticationToken = CreateAuthenticationToken();
        }
		
        protected IAuthenticationService AuthenticationService { get; }
        
        protected IAuthenticationToken AuthenticationToken { get; }
		
        /// <summary>
        /// Authenticate this service with the Core WEB API.
        /// </summary>
        /// <exception cref="HttpFailedRequestException">Thrown if the request failed or timed out.</exception>
        public virtual async Task<bool> Authenticate()
        {
            AuthenticationToken.Reset();
            
            await AuthenticationService.GetAuthenticationToken(AuthenticationToken);

            // Success is judged by the token's state after the fetch, not by any result of the
            // awaited call.
            return AuthenticationToken.State == AuthenticationTokenState.Authenticated;
        }
		
        /// <summary>
        /// Signs out from the service by removing credentials
        /// </summary>
        public virtual void SignOut()
        {
            AuthenticationToken.Reset();
        }
		
        protected abstract IAuthenticationToken CreateAuthenticationToken();
		
        protected override async Task SetRequestHeaders(HttpRequestHeaders requestHeaders)
        {
            // The Authorization header is set first, then the base adds Accept to the same header
            // collection.
            await SetAuthenticationHeader(requestHeaders);
			
            await base.SetRequestHeaders(requestHeaders);
        }
		
        protected virtual Task SetAuthenticationHeader(HttpRequestHeaders requestHeaders)
        {
            // With no token, or a token in any other state, no Authorization header is added. For
            // example, TokenType Bearer and AccessToken xyz give Authorization: Bearer xyz.
            if (AuthenticationToken != null && AuthenticationToken.State == AuthenticationTokenState.Authenticated)
            {
                requestHeaders.Authorization = new AuthenticationHeaderValue(AuthenticationToken.TokenType, AuthenticationToken.AccessToken);
            }

            return Task.CompletedTask;
        }
    }
}
