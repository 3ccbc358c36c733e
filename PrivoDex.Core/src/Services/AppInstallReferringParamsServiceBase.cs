/*
 * Turns the install-referral data from the Branch SDK session callbacks into a referring link and,
 * from that, a referred account id. One TaskCompletionSource is completed once by
 * InitSessionComplete or SessionRequestError. Later completions are ignored because TrySetResult
 * is used. Every GetAppInstallReferringLink caller waits on its own cancellable task, which is
 * chained to that shared one. GetReferredAccountId parses the link path. Install links that use
 * the older format carry the account Guid in the path, while newer ones carry a query parameter
 * that is matched against account subdomains.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using BranchXamarinSDK;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models;
using PrivoDex.Core.Utilities;
using MvvmCross;

namespace PrivoDex.Core.Services
{
    public abstract class AppInstallReferringParamsServiceBase : IAppInstallReferringParamsService, IBranchBUOSessionInterface
    {
        /// <summary>
        /// Completed at most once per instance, with the link or null; every waiter sees that same
        /// value.
        /// </summary>
        private readonly TaskCompletionSource<string> _branchBUOSessionLinkTaskCompletionSource;
        private readonly IAppConfigManager _appConfigManager;
        protected ILogger Logger { get; }
        protected ITrackEventManager TrackEventManager;

        public AppInstallReferringParamsServiceBase(ILogManager logManager, ITrackEventManager trackEventManager, IAppConfigManager appConfigManager)
        {
            Logger = logManager.GetLog();
            TrackEventManager = trackEventManager;
            _appConfigManager = appConfigManager;
            _branchBUOSessionLinkTaskCompletionSource = new TaskCompletionSource<string>();
        }

        public virtual Task<string> GetAppInstallReferringLink(CancellationToken cancellationToken)
        {
            // NOTE - if the task has not yet completed, we need to kill this caller's task if the token is cancelled so that we don't get
            // a memory leak. So 'register' a call to cancel the caller's task if-and-when the token is cancelled (if ever).
            var callerTaskCompletionSource = new TaskCompletionSource<string>();
            var registration = cancellationToken.Register(() => callerTaskCompletionSource.TrySetCanceled(cancellationToken));
            // The continuation disposes the cancellation registration and passes the result on;
            // TrySetResult does nothing if the caller's task was already cancelled.
            _branchBUOSessionLinkTaskCompletionSource.Task.ContinueWith(t =>
            {
                registration.Dispose();
                callerTaskCompletionSource.TrySetResult(t.Result);
            }, TaskScheduler.Default);
            return callerTaskCompletionSource.Task;
        }

        public virtual async Task<Guid?> GetReferredAccountId(CancellationToken cancellationToken)
        {
            var referringLink = await GetAppInstallReferringLink(cancellationToken);
            TrackEventManager.TrackDebugEvent($"Branch GetReferredAccountId, referringLink: {referringLink}");
            
            // A null, empty or relative link yields null here.
            if (!Uri.TryCreate(referringLink, UriKind.Absolute, out var uri))
                return null;
            
            if (!uri.Segments.TryGetElement(1, out var action))
                return null;
            
            Guid referredAccountId;
            
            switch (action)
            {
                case "installapp":
                case "installapp/":
                    referredAccountId = LegacyGetAccountIdFromLink(uri);
                    break;
                case "install":
                case "install/":
                    referredAccountId = GetAccountIdFromLink(uri);
                    break;
                default:
                    referredAccountId = Guid.Empty;
                    break;
            }
                
            // Unknown actions and failed lookups both come out as Guid.Empty, and callers see them
            // as null.
            if (referredAccountId == Guid.Empty)
                return null;

            return referredAccountId;
        }

        private Guid LegacyGetAccountIdFromLink(Uri referringUri)
        {
            // if we missing path segment then we invalid, if we have 1 then this is installapp only
            if (!referringUri.Segments.TryGetElement(2, out var accountIdString))
                return Guid.Empty;
                
            // otherwise we can parse the accountId
            if (!Guid.TryParse(accountIdString, out var accountId))
                return Guid.Empty;

            // success
            return accountId;
        }

        private Guid GetAccountIdFromLink(Uri referringUri)
        {
            // The query key is the configured ClubTypeText in lower case; its value must equal an
            // account's SubDomain exactly.
            QueryStringUtility.SplitQueryString(referringUri.Query.ToString(),out System.Collections.Generic.Dictionary<string, string> paramsDictionary);
            
            if (paramsDictionary == null)
                return Guid.Empty;
            
            if (!paramsDictionary.TryGetValue(_appConfigManager.StaticConfig.ClubTypeText.ToLower(), out var subDomain))
                return Guid.Empty;
            
            // Resolves the accounts model from the MvvmCross container at call time and takes the
            // first account whose SubDomain matches.
            var account = Mvx.IoCProvider.Resolve<IAccountsModel>().Accounts.FirstOrDefault(a => a.SubDomain == subDomain);
            if (account == null)
                return Guid.Empty;

            return account.Id;
        }
        
        public void InitSessionComplete(BranchUniversalObject buo, BranchLinkProperties blp)
        {
            // Reads the params from the SDK singleton instead of using buo or blp, so only the
            // last referring params matter.
            var referringParams = Branch.GetInstance().GetLastReferringParams();
            TrackEventManager.TrackDebugEvent($"Branch InitSessionComplete, referringParams: {referringParams?.Count}");
            
            // Every early exit completes with null so that waiting callers resume instead of
            // hanging.
            if (referringParams == null || !referringParams.TryGetValue("+clicked_branch_link", out var isBranchLink))
            {
                _branchBUOSessionLinkTaskCompletionSource.TrySetResult(null);
                return;
            }
            
            // NOTE - have seen value come back as "True" on Android - just in case - do a case in-sensitive check again "true"
            if (isBranchLink.ToString().ToLower() != "1" && isBranchLink.ToString().ToLower() != "true")
            {
                _branchBUOSessionLinkTaskCompletionSource.TrySetResult(null);
                return;
            }

            // Only reached when the session came from a clicked link, marked by "1" or "true" in
            // any letter case.
            if (!referringParams.TryGetValue("~referring_link", out var referringLink))
            {
                _branchBUOSessionLinkTaskCompletionSource.TrySetResult(null);
                return;
            }
            
            _branchBUOSessionLinkTaskCompletionSource.TrySetResult(referringLink.ToString());
        }

        public void SessionRequestError(BranchError error)
        {
            // Completes with null before logging, so waiters resume even if the logging calls
            // throw.
            _branchBUOSessionLinkTaskCompletionSource.TrySetResult(null);
            
            Logger.Debug($"Branch error: {error.ErrorCode}");
            Logger.Debug(error.ErrorMessage);
            TrackEventManager.TrackDebugEvent($"Branch error! Code: {error.ErrorCode}, message: {error.ErrorMessage}");
        }
    }
}
