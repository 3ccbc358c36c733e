/*
 * Recognises app-share deep links and opens the shared feed item in a detail page. Handle
 * classifies the URI from its second path segment or its fragment. For share links, it pulls out
 * the short code and starts a background task, then returns right away. That task waits for the
 * app controller to start, resolves the code to item ids through the open-access or authenticated
 * endpoint, refreshes those items, and opens the matching feed item.
 */
using PrivoDex.Core.ApiLib.Exceptions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using System;
using System.Linq;
using System.Threading;

namespace PrivoDex.Core.Controllers
{
    internal class DeepLinkController : AbstractAppControllerMonitor, IDeepLinkController
    {
        /// <summary>
        /// Only AppShare is acted on; Unknown makes Handle return false.
        /// </summary>
        private enum DeepLinkType
        {
            Unknown,
            AppShare
        }

        private readonly ILogger _logger;
        private readonly IChannelFeedModel _channelFeedModel;
        private readonly IChannelFeedController _channelFeedController;
        private readonly OpenDetailPageCommand _openDetailPageCommand;
        private readonly IChannelFeedService _channelFeedService;
        private readonly IAuthenticationService _authenticationService;

        public DeepLinkController(
            ILogManager logManager,
            IChannelFeedModel channelFeedModel,
            IChannelFeedController channelFeedController,
            OpenDetailPageCommand openDetailPageCommand,
            IChannelFeedService channelFeedService,
            IAuthenticationService authenticationService,
            IAppController appController) : base(appController)
        {
            _logger = logManager.GetLog("/Library/TeamCity2/buildAgent/work/a8b8a4f0e781b25f/Core/Controllers/DeepLinkController.cs");
            _channelFeedModel = channelFeedModel;
            _channelFeedController = channelFeedController;
            _openDetailPageCommand = openDetailPageCommand;
            _channelFeedService = channelFeedService;
            _authenticationService = authenticationService;
        }

        /// <summary>
        /// A true result means only that the link was recognised and its work was queued; the item
        /// may still fail to open.
        /// </summary>
        public bool Handle(Uri uri)
        {
            return ResolveDeepLinkType(uri) switch
            {
                DeepLinkType.AppShare => HandleAppShare(uri),
                _ => false
            };
        }

        private DeepLinkType ResolveDeepLinkType(Uri uri)
        {
            try
            {
                // For a path like "/share/abc", the segments are "/", "share/" and "abc", so index
                // 1 is "share/". If the element is missing, seg2 stays null and the fragment is
                // checked next.
                _ = uri.Segments.TryGetElement(1, out var seg2);
                if (seg2 == "share/")
                {
                    return DeepLinkType.AppShare;
                }
                // Covers hash-routed links such as "...#/share/abc", where the path itself carries
                // no share segment.
                if (uri.Fragment?.Contains("/share/") ?? false)
                {
                    return DeepLinkType.AppShare;
                }
                return DeepLinkType.Unknown;
            }
            catch
            {
                return DeepLinkType.Unknown;
            }
        }

        private bool HandleAppShare(Uri uri)
        {
            try
            {
                string shortCode = string.Empty;

                if (!string.IsNullOrEmpty(uri.Fragment))
                {
                    // For fragment "#/share/abc", splitting on '/' gives "#", "share", "abc", so
                    // index 2 is the code. A fragment with fewer parts throws here and the catch
                    // returns false; "#/share/" yields an empty code, which returns false below.
                    shortCode = uri.Fragment.Split('/')[2];
                }
                else
                {
                    // For "/share/abc", segment 2 is "abc"; a missing segment leaves the code
                    // null.
                    _ = uri.Segments.TryGetElement(2, out shortCode);
                }

                if (string.IsNullOrEmpty(shortCode))
                {
                    return false;
                }

                // Fire-and-forget: Handle returns true before any lookup runs, and every failure
                // inside is only logged.
                _ = InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
                {
                    CancellationTokenSource cancellationTokenSource = null;
                    try
                    {
                        _logger.Debug("Open detail page requested by deep link.");
                        _logger.Debug("Waiting for AppController to start.");
                        // Item lookups and navigation need the started app controller, so this
                        // waits with no timeout.
                        _ = await WaitAppControllerStarted(CancellationToken.None);
                        _logger.Debug("AppController started.");

                        // Each network phase gets its own 10-second budget.
                        cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(10));
                        Tuple<Guid, Guid> itemIds = null;

                        var isOpenAccessContent = AppConfigManager.Current.IsOpenAccessMode;
                        if (isOpenAccessContent)
                        {
                            try
                            {
                                itemIds = await _channelFeedService.GetOpenAccessItemIdsByAppShareCode(shortCode, true, cancellationTokenSource.Token);
                            }
                            catch (HttpUnauthorizedRequestException)
                            {
                                // An unauthorized reply means the shared item is not open access,
                                // so the flow falls through to the authenticated lookup below.
                                isOpenAccessContent = false;
                            }
                            catch (Exception ex)
                            {
                                // Any other open-access error leaves isOpenAccessContent true,
                                // which skips authentication and ends at the null check below.
                                _logger.Debug($"Open access item lookup failed due to error: {ex.Message}.");
                                itemIds = null;
                            }
                        }

                        if (!isOpenAccessContent)
                        {
                            var dummyToken = new AuthenticationToken();
                            // The token is filled in by the service, and its State shows whether
                            // the user finished signing in.
                            await _authenticationService.GetAuthenticationToken(dummyToken);

                            if (dummyToken.State != ApiLib.Services.AuthenticationTokenState.Authenticated)
                            {
                                _logger.Debug("User abandoned authentication. Requested item cannot be open.");
                                return;
                            }

                            // The old timeout may have run down while the user was signing in, so
                            // a fresh 10-second source replaces it.
                            cancellationTokenSource.Dispose();
                            cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(10));
                            itemIds = await _channelFeedService.GetItemIdsByAppShareCode(shortCode, true, cancellationTokenSource.Token);
                        }
                        if (itemIds == null)
                        {
                            _logger.Debug("Requested item was not found.");
                            return;
                        }

                        var existingItemHandled = _channelFeedModel.FindChannelFeedItem(i => i.AppShareCode == shortCode);
                        if (existingItemHandled != null)
                        {
                            // An item already in the model opens at once, and the refresh below
                            // only updates its data.
                            _openDetailPageCommand.Execute(existingItemHandled);
                        }

                        // The refresh shares the lookup's token and its remaining time.
                        await _channelFeedController.RefreshItemsById(itemIds.Item1, itemIds.Item2, true, cancellationTokenSource.Token);

                        if (existingItemHandled != null) return;

                        var item = _channelFeedModel.FindChannelFeedItem(i => i.AppShareCode == shortCode);
                        if (item == null)
                        {
                            _logger.Debug("Requested item was not found.");
                            return;
                        }

                        _openDetailPageCommand.Execute(item);
                    }
                    catch (OperationCanceledException)
                    {
                        _logger.Debug("Operation cancelled. Requested item cannot be open.");
                    }
                    catch (Exception ex)
                    {
                        _logger.Debug($"Requested item cannot be open due to error: {ex.Message}.");
                    }
                    finally
                    {
                        // Disposes whichever source is current, including the one made for the
                        // authenticated lookup.
                        cancellationTokenSource?.Dispose();
                    }
                });
                return true;
            }
            catch
            {
                // Handles exceptions thrown while parsing the short code or queuing the task;
                // errors inside the task do not reach this catch.
                return false;
            }
        }
    }
}
