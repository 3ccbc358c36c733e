/*
 * Lets the user publish a post to an in-app channel and, optionally, mirror it first to a Facebook
 * Page and to that Page's linked Instagram Business account through the Graph API. All link state
 * is kept in Xamarin.Essentials SecureStorage under the keys declared below. AuthFacebook fills
 * those keys, CheckIsFacebookLinked and CheckIsInstagramLinked read them back, and
 * DisconnectSession blanks them. Prepare must run first, because it stores the parameters that
 * SelectedChannel, GetContent and PostToChannel read. DoPost checks each enabled switch against
 * its stored link and posts to Instagram before Facebook under a busy dialog. It continues to
 * PostToChannel only if neither social step fails; PostToChannel hands the post to the message
 * broker and reports the outcome through the caller's callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Extensions;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Xamarin.Essentials;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Screen-level view model whose network-status handling comes from the base class; its own
    /// state is the two sharing switches, the two connect-button titles, and the channel list that
    /// users pick from.
    /// </summary>
    public class PostShareOptionsViewModel : BaseNetworkStatusMonitoringViewModel<PostShareOptionsViewModelParams>
    {
        private readonly IMessageBroker _messageBroker;
        private readonly ITrackEventManager _trackEventManager;
        private readonly IUserModel _userModel;
        /// <summary>
        /// Stays null until Prepare runs; every posting path dereferences it.
        /// </summary>
        private PostShareOptionsViewModelParams _viewModelParams;
        private readonly IPlatformServices _platformServices;
        private readonly IAccountsModel _accountsModel;
        private readonly IChannelModel _channelModel;
        private readonly IMvxNavigationService _navigationService;

        /// <summary>
        /// SecureStorage keys. The two switch keys hold "yes" or an empty string. ViewAppeared
        /// treats any value other than "yes", including a missing entry, as switched off.
        /// </summary>
        private const string SecureStorageInstagramEnabled = "InstagramSwitchEnabled";
        private const string SecureStorageFacebookEnabled = "FacebookSwitchEnabled";
        /// <summary>
        /// Holds "yes" or "no". AuthFacebook passes "yes" as PrefersEphemeralWebBrowserSession, so
        /// the sign-in browser does not reuse a previous session.
        /// </summary>
        private const string SecureStorageForceNewAuthSession = "StartNewAuthSession";
        private const string SecureStorageAppAccessToken = "AppAccessToken";
        private const string SecureStorageUserAccessToken = "UserAccessToken";
        /// <summary>
        /// A non-empty value here is what CheckIsFacebookLinked counts as linked; the page token is
        /// also sent as the access token for the page posts and the single-item Instagram requests.
        /// </summary>
        private const string SecureStoragePageAccessToken = "PageAccessToken";
        /// <summary>
        /// A non-empty value here is what CheckIsInstagramLinked counts as linked; PostToInstagram
        /// also builds its endpoint base from it.
        /// </summary>
        private const string SecureStorageInstagramBusinessId = "InstagramBusinessId";
        private const string SecureStorageFBPageId = "FBPageId";
        private const string SecureStorageFBPageName = "FBPageName";
        private const string SecureStorageFBUserId = "FBUserId";

        // The hosts of the social network's graph API and sign-in dialog, from app.config.json.
        private static string GraphBaseUrl => MvvmCross.Mvx.IoCProvider.Resolve<IAppConfigManager>().StaticConfig.FacebookGraphBaseUrl;
        /// <summary>
        /// Resolved from the IoC container on every access, not cached; AuthFacebook builds the
        /// sign-in dialog URL from it.
        /// </summary>
        private static string DialogBaseUrl => MvvmCross.Mvx.IoCProvider.Resolve<IAppConfigManager>().StaticConfig.FacebookDialogBaseUrl;

        private bool _instagramSharingEnabled;
        private bool _facebookSharingEnabled;
        private string _connectToFacebookButtonTitle;
        private string _connectToInstagramButtonTitle;
        /// <summary>
        /// Starts as an empty list, so ShowEmptyListMessage can be evaluated before Prepare fills
        /// it.
        /// </summary>
        private IList<Channel> _publishChannels = new List<Channel>();
        private bool _refreshingChannels;

        public PostShareOptionsViewModel(INetworkStatusController networkStatusController,
            IMessageBroker messageBroker, IPlatformServices platformServices, ITrackEventManager trackEventManager,
            IUserModel userModel, IAccountsModel accountsModel, IChannelModel channelModel,
            IMvxNavigationService navigationService) : base(networkStatusController)
        {
            _channelModel = channelModel;
            _navigationService = navigationService;
            _messageBroker = messageBroker;
            _platformServices = platformServices;
            _trackEventManager = trackEventManager;
            _userModel = userModel;
            _accountsModel = accountsModel;
        }

        /// <summary>
        /// Takes a snapshot of the publish hierarchy with ToList. Later model changes do not show
        /// here until RefreshPublishCannelsCommand rereads it.
        /// </summary>
        public override void Prepare(PostShareOptionsViewModelParams parameter)
        {
            _viewModelParams = parameter;
            PublishChannels = _channelModel.GetPublishChannelHierarchy().ToList();
        }

        /// <summary>
        /// Restores the switches from storage each time the view appears, so they survive
        /// navigation. SetConnectButtonStates is started without being awaited, so the button
        /// titles may update after this method has returned.
        /// </summary>
        public override async void ViewAppeared()
        {
            base.ViewAppeared();
            var isFBEnabled = await GetSecureAccessItem(SecureStorageFacebookEnabled);
            FacebookSharingEnabled = isFBEnabled == "yes";
            var isIgEnabled = await GetSecureAccessItem(SecureStorageInstagramEnabled);
            InstagramSharingEnabled = isIgEnabled == "yes";
            SetConnectButtonStates();
        }

        public Channel SelectedChannel => _viewModelParams.SelectedChannel;

        /// <summary>
        /// Each of these expression-bodied command properties builds a new command object on every
        /// access.
        /// </summary>
        public IMvxAsyncCommand DoPostCommand => new MvxAsyncCommand(DoPost);
        /// <summary>
        /// Resolves IPlatformServices from the container on each run instead of using the injected
        /// _platformServices, then opens the help page in the browser.
        /// </summary>
        public IMvxAsyncCommand ShowHelpCommand => new MvxAsyncCommand(async () =>
        {
            var platformServices = MvvmCross.Mvx.IoCProvider.Resolve<IPlatformServices>();
            await platformServices.OpenLink("https://help.example/facebook-login-help/", new BrowserOptions());
        });
        public IMvxAsyncCommand EnableFacebookShareCommand => new MvxAsyncCommand(EnableFacebookShareCommand_Handle);

        public IMvxAsyncCommand EnableInstagramShareCommand =>
            new MvxAsyncCommand(EnableInstagramShareCommand_Handle);

        public IMvxAsyncCommand UnlinkCommand => new MvxAsyncCommand(UnlinkCommand_Handle);

        /// <summary>
        /// The publish hierarchy: channels the user can publish to, under their parent channels
        /// (which cannot be posted to and are shown dimmed).
        /// </summary>
        public IList<Channel> PublishChannels
        {
            get => _publishChannels;
            // Also raises ShowEmptyListMessage, because that property is derived from this list
            // and has no setter of its own.
            private set
            {
                _publishChannels = value;
                RaisePropertyChanged(() => PublishChannels);
                RaisePropertyChanged(() => ShowEmptyListMessage);
            }
        }

        public bool ShowEmptyListMessage => !PublishChannels.Any();

        public bool RefreshingChannels
        {
            get => _refreshingChannels;
            private set
            {
                _refreshingChannels = value;
                RaisePropertyChanged(() => RefreshingChannels);
            }
        }

        /// <summary>
        /// Sets the busy flag, then waits on a background thread until the broker has handled a
        /// RefreshChannelListMessage. Only after that does it reread the hierarchy. The bool the
        /// broker returns is not checked, so the list is reread even if the refresh failed.
        /// </summary>
        public IMvxAsyncCommand RefreshPublishCannelsCommand => new MvxAsyncCommand(async () =>
        {
            RefreshingChannels = true;
            await InvocationHelper.InvokeOnBackgroundThreadAsync(() =>
                _messageBroker.SendRequest<RefreshChannelListMessage, bool>(new RefreshChannelListMessage()));
            PublishChannels = _channelModel.GetPublishChannelHierarchy().ToList();
            RefreshingChannels = false;
        });

        /// <summary>
        /// The can-execute check admits only channels with UserCanPublish. A null channel yields
        /// false, so the dimmed parent channels in the hierarchy cannot start a post.
        /// </summary>
        public IMvxAsyncCommand<Channel> PostToChannelCommand =>
            new MvxAsyncCommand<Channel>(PostToChannel, channel => channel?.UserCanPublish ?? false);

        public IMvxAsyncCommand DismissViewCommand => new MvxAsyncCommand(() => _navigationService.Close(this));

        public bool InstagramSharingEnabled
        {
            get => _instagramSharingEnabled;
            private set
            {
                _instagramSharingEnabled = value;
                RaisePropertyChanged(() => InstagramSharingEnabled);
            }
        }

        public bool FacebookSharingEnabled
        {
            get => _facebookSharingEnabled;
            private set
            {
                _facebookSharingEnabled = value;
                RaisePropertyChanged(() => FacebookSharingEnabled);
            }
        }

        public string ConnectToFacebookButtonTitle
        {
            get => _connectToFacebookButtonTitle;
            private set
            {
                _connectToFacebookButtonTitle = value;
                RaisePropertyChanged(() => ConnectToFacebookButtonTitle);
            }
        }

        public string ConnectToInstagramButtonTitle
        {
            get => _connectToInstagramButtonTitle;
            private set
            {
                _connectToInstagramButtonTitle = value;
                RaisePropertyChanged(() => ConnectToInstagramButtonTitle);
            }
        }

        /// <summary>
        /// Runs after the Facebook switch changes. When the switch is on and no page token is
        /// stored, it runs the sign-in flow and checks again. If the page is still not linked, the
        /// switch is turned back off. The final state is saved as "yes" or an empty string.
        /// Switching off does not clear any tokens.
        /// </summary>
        private async Task EnableFacebookShareCommand_Handle()
        {
            if (FacebookSharingEnabled)
            {
                if (!await CheckIsFacebookLinked())
                {
                    await AuthFacebook();
                    if (!await CheckIsFacebookLinked()) //after auth
                    {
                        FacebookSharingEnabled = false;
                    }
                }
            }

            await SetSecureAccessItem(SecureStorageFacebookEnabled, FacebookSharingEnabled ? "yes" : "");
        }

        /// <summary>
        /// Same flow as the Facebook handler, but keyed on the stored Instagram business id.
        /// Sign-in still goes through AuthFacebook, because the business id is only found through
        /// the selected Facebook Page.
        /// </summary>
        private async Task EnableInstagramShareCommand_Handle()
        {
            if (InstagramSharingEnabled)
            {
                if (!await CheckIsInstagramLinked())
                {
                    await AuthFacebook();
                    if (!await CheckIsInstagramLinked()) //after auth
                    {
                        // Shown only when sign-in finished without a business id, which happens
                        // when the Page has no linked Instagram account or the publish permission
                        // was not granted.
                        await _platformServices.DialogProvider.DisplayAlert("Link Instagram",
                            "Does your selected Facebook Page have a linked Instagram Business account?  \n\nIf so then you can select it by tapping the Facebook icon above and selecting it from the authentication screen.",
                            "", "Ok");
                        InstagramSharingEnabled = false;
                    }
                }
            }

            await SetSecureAccessItem(SecureStorageInstagramEnabled, InstagramSharingEnabled ? "yes" : "");
        }

        /// <summary>
        /// DisplayAlert returns true only for the "Yes" button; any other answer leaves storage
        /// untouched.
        /// </summary>
        private async Task UnlinkCommand_Handle()
        {
            var result = await _platformServices.DialogProvider.DisplayAlert("Unlink Facebook / Instagram?",
                "Tap Yes to sign out of Facebook / Instagram", "Yes", "No");
            if (result)
            {
                await DisconnectSession();
            }
        }

        /// <summary>
        /// Derives both button titles from storage. A stored link also sets ForceNewAuthSession to
        /// "no", so the next sign-in may reuse the browser session. If Instagram is not linked, its
        /// title becomes an empty string.
        /// </summary>
        private async void SetConnectButtonStates()
        {
            if (await CheckIsFacebookLinked())
            {
                ConnectToFacebookButtonTitle = "Linked";
                await SetSecureAccessItem(SecureStorageForceNewAuthSession, "no");
            }
            else
            {
                ConnectToFacebookButtonTitle = "Tap me to link";
            }

            if (await CheckIsInstagramLinked())
            {
                ConnectToInstagramButtonTitle = "Linked";
                await SetSecureAccessItem(SecureStorageForceNewAuthSession, "no");
            }
            else
            {
                ConnectToInstagramButtonTitle = "";
            }
        }

        private async Task<bool> CheckIsFacebookLinked()
        {
            // A missing key comes back as null, which IsNullOrEmpty treats the same as the empty
            // string that DisconnectSession writes.
            return !string.IsNullOrEmpty(await GetSecureAccessItem(SecureStoragePageAccessToken));
        }

        private async Task<bool> CheckIsInstagramLinked()
        {
            return !string.IsNullOrEmpty(await GetSecureAccessItem(SecureStorageInstagramBusinessId));
        }

        /// <summary>
        /// Thin wrappers around SecureStorage; every persisted value in this class goes through
        /// them.
        /// </summary>
        private async Task SetSecureAccessItem(string itemName, string itemValue)
        {
            await SecureStorage.SetAsync(itemName, itemValue);
        }

        private async Task<string> GetSecureAccessItem(string itemName)
        {
            return await SecureStorage.GetAsync(itemName);
        }

        /// <summary>
        /// Unlink the session, clearing cookies and access tokens
        /// </summary>
        private async Task DisconnectSession()
        {
            // Overwrites every key with an empty string rather than removing it. CheckIs*Linked
            // and ViewAppeared read an empty string the same as a missing key. ForceNewAuthSession
            // becomes "yes", so the next sign-in uses an ephemeral browser session.
            await SetSecureAccessItem(SecureStorageInstagramEnabled, "");
            await SetSecureAccessItem(SecureStorageFacebookEnabled, "");
            await SetSecureAccessItem(SecureStorageForceNewAuthSession, "yes");
            await SetSecureAccessItem(SecureStorageAppAccessToken, "");
            await SetSecureAccessItem(SecureStorageUserAccessToken, "");
            await SetSecureAccessItem(SecureStoragePageAccessToken, "");
            await SetSecureAccessItem(SecureStorageInstagramBusinessId, "");
            await SetSecureAccessItem(SecureStorageFBPageId, "");
            await SetSecureAccessItem(SecureStorageFBPageName, "");
            await SetSecureAccessItem(SecureStorageFBUserId, "");
            InstagramSharingEnabled = false;
            FacebookSharingEnabled = false;
            // Runs after the keys are blanked, so both titles fall back to their unlinked text.
            SetConnectButtonStates();
        }

        /// <summary>
        /// Validates before uploading anything. A switched-on network that has no stored link shows
        /// an alert and ends the whole method, so the channel post is skipped too.
        /// </summary>
        private async Task DoPost()
        {
            IDialog busyDialog = null;
            // Becomes true when at least one switch passed validation; it decides whether the busy
            // dialog and the Graph API calls run at all.
            bool postToFacebookOrInstagram = false;
            if (FacebookSharingEnabled)
            {
                if (!await CheckIsFacebookLinked())
                {
                    await _platformServices.DialogProvider.DisplayAlert("Link Facebook",
                        "Please tap on the Facebook icon to authenticate and select your Page", "", "Ok");
                    return;
                }

                postToFacebookOrInstagram = true;
            }

            if (InstagramSharingEnabled)
            {
                if (!await CheckIsInstagramLinked())
                {
                    await _platformServices.DialogProvider.DisplayAlert("Link Instagram",
                        "Please tap on the Instagram icon to authenticate and select your associated Instagram Business account",
                        "", "Ok");
                    return;
                }

                postToFacebookOrInstagram = true;
            }

            try
            {
                if (postToFacebookOrInstagram)
                {
                    busyDialog = await _platformServices.DialogProvider.CreateBusyAlertOnMainThread(
                        "Preparing Media. \nThis could take up to a minute.");
                    await busyDialog.Display();
                    // Instagram goes first. A false result means the user has already seen an
                    // explanation (no media, or a failed carousel item), so the dialog is closed
                    // and nothing is sent to Facebook or the channel.
                    if (InstagramSharingEnabled)
                    {
                        if (!await PostToInstagram())
                        {
                            await busyDialog.Cancel();
                            return;
                        }
                    }

                    if (FacebookSharingEnabled)
                    {
                        // PostToFacebook has no failure result; any HTTP error surfaces as an
                        // exception and lands in the catch below.
                        await PostToFacebook();
                    }

                    await busyDialog.Cancel();
                }
            }
            catch (Exception ex)
            {
                // Closing the dialog can itself throw; that error is swallowed so the tracking
                // event and the alert below still run.
                try
                {
                    await busyDialog.Cancel();
                }
                catch
                {
                    // ignored
                }

                // Any exception from either network step is reported with its message and ends the
                // method, so the channel post below is not attempted.
                _trackEventManager.TrackSimplePostSocialSharingEvent("Social post failed, User: " +
                                                                     _userModel.CurrentUser.Email + ", Account: " +
                                                                     _accountsModel.SelectedAccount.Name +
                                                                     ", Exception: " + ex.Message);
                await _platformServices.DialogProvider.DisplayAlert("Problem with social post", "Please try again",
                    "", "Ok");
                return;
            }

            // Reached only when social sharing was off or both enabled networks succeeded.
            await PostToChannel(_viewModelParams.SelectedChannel);
        }

        /// <summary>
        /// Asks whether to notify, then publishes the post to the channel and reports the outcome
        /// to the caller's callback.
        /// </summary>
        private async Task PostToChannel(Channel channel)
        {
            // The title comes from a localized template in which {0} is replaced by the channel
            // name. The sheet offers a cancel button, no destructive button, and two choices: post
            // with a notification or post silently.
            var result = await _platformServices.DialogProvider.DisplayActionSheet(
                LocalizationResources.DialogTitlePostTo.Replace("{0}", channel.Name),
                LocalizationResources.DialogButtonCancel, null,
                LocalizationResources.DialogPostWithNotification,
                LocalizationResources.DialogPostSilently);
            // The result is the text of the chosen button, so cancellation is detected by
            // comparing it with the same localized string.
            if (result == LocalizationResources.DialogButtonCancel)
            {
                return;
            }

            // Any answer other than cancel or notify, including the silent option, posts without a
            // push notification.
            var postWithPN = result == LocalizationResources.DialogPostWithNotification;

            // The upload is wrapped in a ConnectivityAwareActionMessage and handed to the broker.
            // Neither that request nor the background invocation is awaited, so this method
            // returns before the upload ends, and the outcome reaches the caller only through
            // CallbackAction.
            var message = new ConnectivityAwareActionMessage(() =>
            {
                InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
                {
                    var postToFeedRequestMessage = new PostToFeedMessage(
                        _viewModelParams.PostDataModel,
                        channel,
                        postWithPN);
                    var postSuccess =
                        await _messageBroker.SendRequest<PostToFeedMessage, bool>(postToFeedRequestMessage);

                    if (!postSuccess)
                    {
                        await _platformServices.DialogProvider.DisplayAlert(
                            LocalizationResources.DialogTitleFileUploadFailed,
                            LocalizationResources.DialogMessageFileUploadFailed,
                            LocalizationResources.DialogButtonOk);
                    }

                    // Called on both success and failure. On failure it runs after the awaited
                    // alert has been dismissed. A null callback is skipped.
                    _viewModelParams.CallbackAction?.Invoke(postSuccess);
                });
            });
            _messageBroker.SendRequest<ConnectivityAwareActionMessage, bool>(message);
        }

        /// <summary>
        /// Picks one of three Graph requests against the stored Page id: a video upload, photos
        /// attached to a feed post, or a text-only feed post. Every request uses the page access
        /// token.
        /// </summary>
        private async Task PostToFacebook()
        {
            (string postText, IList<string> mediaIds, MediaAttachmentType? attachmentType) = GetContent();
            var fbPageId = await GetSecureAccessItem(SecureStorageFBPageId);
            var baseFacebookUrl = GraphBaseUrl + "/" + fbPageId;
            if (mediaIds.Any())
            {
                // GetContent sets attachmentType from the last media block. If that block is a
                // video, this branch runs and only the first media URL is sent to the videos
                // endpoint.
                if (attachmentType != null && attachmentType.Value == MediaAttachmentType.Video)
                {
                    var body = new FacebookVideoUploadRequestBody(
                        await GetSecureAccessItem(SecureStoragePageAccessToken),
                        postText,
                        mediaIds.First(),
                        "true");
                    var fbPostUrl = baseFacebookUrl + "/videos";
                    await DoRequest(fbPostUrl, "POST", SerializeJson(body));
                }
                else
                {
                    // Each photo is uploaded by URL with published=false, and the returned ids are
                    // collected. For two images this makes two photo calls, returning for example
                    // ids A and B, then one feed post that carries two attachments.
                    var mediaList = new List<string>();
                    foreach (var mediaUrl in mediaIds)
                    {
                        string fbPostMediaUrl =
                            baseFacebookUrl + "/photos?access_token=" +
                            await GetSecureAccessItem(SecureStoragePageAccessToken) + "&url=" + mediaUrl +
                            "&published=false";
                        var resp = await DoRequest(fbPostMediaUrl, "POST");
                        // DoRequest throws on a non-success status, so a failed photo upload ends
                        // the loop before any feed post is made.
                        mediaList.Add(resp["id"].ToString());
                    }

                    var mediaAttachementList = new List<FacebookMediaAttachment>();
                    foreach (var media in mediaList)
                    {
                        mediaAttachementList.Add(new FacebookMediaAttachment(media));
                    }

                    var body = new FacebookPostRequestBody(await GetSecureAccessItem(SecureStoragePageAccessToken),
                        postText,
                        mediaAttachementList,
                        "true");
                    var fbPostUrl = baseFacebookUrl + "/feed";
                    await DoRequest(fbPostUrl, "POST", SerializeJson(body));
                }
            }
            else
            {
                // Text only: the feed post carries no attachments.
                var body = new FacebookPostRequestBody(await GetSecureAccessItem(SecureStoragePageAccessToken),
                    postText,
                    null,
                    "true");
                var fbPostUrl = baseFacebookUrl + "/feed";
                await DoRequest(fbPostUrl, "POST", SerializeJson(body));
            }

            // Logged only after the final request succeeded, since any failure throws before this
            // line.
            _trackEventManager.TrackSimplePostSocialSharingEvent("Successfully posted to facebook, User: " +
                                                                 _userModel.CurrentUser.Email + ", Account: " +
                                                                 _accountsModel.SelectedAccount.Name + ", PostText: " +
                                                                 postText);
        }

        /// <summary>
        /// Returns false after showing an alert for problems the user can act on. Graph HTTP errors
        /// are left to propagate as exceptions to DoPost's catch.
        /// </summary>
        private async Task<bool> PostToInstagram()
        {
            (string postText, IList<string> mediaIds, MediaAttachmentType? attachmentType) = GetContent();
            var pageId = await GetSecureAccessItem(SecureStorageInstagramBusinessId);
            // Every Instagram endpoint below hangs off the stored business id, not the Page id.
            string baseUrl = GraphBaseUrl + "/v15.0/" + pageId + "/";

            // Stops before any request, because a post without media cannot be sent to Instagram.
            if (!mediaIds.Any())
            {
                await _platformServices.DialogProvider.DisplayAlert("Instagram Post",
                    "Instagram requires at least one image or video.  Please disable Instagram for this post.", "",
                    "Ok");
                return false;
            }

            // A single media item takes two steps: create a media container, then publish it by
            // id.
            if (mediaIds.Count == 1)
            {
                string containerId;
                // Only an image attachment type uses the image body; any other value, including
                // null or video, uses the video body.
                if (attachmentType != null && attachmentType.Value == MediaAttachmentType.Image)
                {
                    var content = new InstagramImageUploadRequestBody(
                        await GetSecureAccessItem(SecureStoragePageAccessToken),
                        mediaIds.First(),
                        postText,
                        "false");
                    var resp = await DoRequest(baseUrl + "media", "POST", SerializeJson(content));
                    containerId = resp["id"].ToString();
                }
                else
                {
                    var content = new InstagramVideoUploadRequestBody(
                        await GetSecureAccessItem(SecureStoragePageAccessToken),
                        mediaIds.First(),
                        postText,
                        "false");
                    var resp = await DoRequest(baseUrl + "media", "POST", SerializeJson(content));
                    containerId = resp["id"].ToString();
                }

                // pageId is reused here to hold the page access token, which becomes the first
                // argument of the publish body.
                pageId = await GetSecureAccessItem(SecureStoragePageAccessToken);
                var publishContainerRequestBody = new InstagramPostRequestBody(pageId,
                    containerId);
                var publishContainerUrl = baseUrl + "media_publish";
                // Up to 120 publish attempts. The first 119 failures each wait one second before
                // retrying, and the 120th rethrows. A publish that keeps failing therefore spends
                // about 119 seconds in delays, plus request time.
                var retryCount = 120;
                for (var i = 1; i <= retryCount; i++)
                {
                    try
                    {
                        await DoRequest(publishContainerUrl, "POST", SerializeJson(publishContainerRequestBody));
                        break; //Its working
                    }
                    catch (Exception e)
                    {
                        if (i >= retryCount)
                        {
                            _trackEventManager.TrackSimplePostSocialSharingEvent(
                                "Instagram post retries exhausted - seems like Instram didnt process the video quick enough?, User: " +
                                _userModel.CurrentUser.Email + ", Account: " +
                                _accountsModel.SelectedAccount.Name + ", PostText: " + postText + ", MediaList: " +
                                mediaIds.First());
                            // Rethrows so DoPost's catch closes the busy dialog and shows the
                            // generic failure alert.
                            throw e; //Probably still processing the video or there is a problem so throw the extption to the above catch
                        }

                        //else wait a sec
                        await Task.Delay(TimeSpan.FromSeconds(1));
                    }
                }
            }
            else
            {
                if (mediaIds.Any())
                {
                    var containerIds = new List<string>();
                    // Carousel path. Each media URL becomes a carousel item container, created
                    // with the user access token. The image_url/video_url field is chosen once
                    // from attachmentType and applies to every item.
                    foreach (var mediaId in mediaIds)
                    {
                        var retryCount = 0;
                        try
                        {
                            var fieldName = attachmentType != null &&
                                            attachmentType.Value == MediaAttachmentType.Image
                                ? "image_url"
                                : "video_url";
                            string fbPostObjectUrl = baseUrl + "media?" + fieldName + "=" + mediaId +
                                                     "&is_carousel_item=true&access_token=" +
                                                     await GetSecureAccessItem(SecureStorageUserAccessToken);
                            var resp = await DoRequest(fbPostObjectUrl, "POST");
                            containerIds.Add(resp["id"].ToString());
                        }
                        catch (Exception)
                        {
                            // Any failure on an item sets retryCount to 1; the switch below turns
                            // that into an alert and a false return. No second attempt is made,
                            // and items already created are left unused.
                            retryCount = 1;
                        }

                        switch (retryCount)
                        {
                            case 1:
                                await _platformServices.DialogProvider.DisplayAlert("Media Problem",
                                    "Problem encountered uploading media for Instagram (likely an Aspect Ratio issue).",
                                    "", "Ok");
                                return false;
                        }
                    }

                    // Wraps all item ids in one carousel container and then publishes it. Three
                    // images therefore cost five requests: three items, one carousel container and
                    // one publish. This publish is not retried, unlike the single-item path.
                    var body = new InstagramCarouselPublishRequestBody(
                        await GetSecureAccessItem(SecureStorageUserAccessToken),
                        postText,
                        containerIds);
                    var containerResponse = await DoRequest(baseUrl + "media", "POST", SerializeJson(body));
                    var containerId = containerResponse["id"].ToString();
                    var publishContainerUrl = baseUrl + "media_publish?creation_id=" + containerId +
                                              "&access_token=" +
                                              await GetSecureAccessItem(SecureStorageUserAccessToken);
                    await DoRequest(publishContainerUrl, "POST");
                }
            }

            // Reached only after a successful publish; every earlier failure either returns false
            // or throws.
            _trackEventManager.TrackSimplePostSocialSharingEvent("Successfully posted to Instagram, User: " +
                                                                 _userModel.CurrentUser.Email + ", Account: " +
                                                                 _accountsModel.SelectedAccount.Name + ", PostText: " +
                                                                 postText);
            return true;
        }

        /// <summary>
        /// Reduces the post to a text, an ordered list of media URLs and one attachment type. A
        /// later text block overwrites an earlier one, and the type is that of the last media
        /// block. For example, blocks of image then video give two URLs and Video.
        /// </summary>
        private Tuple<string, IList<string>, MediaAttachmentType?> GetContent()
        {
            var content = _viewModelParams.PostDataModel;

            var mediaUrls = new List<string>();
            string text = string.Empty;
            MediaAttachmentType? attachmentType = null;
            foreach (var block in content.ContentBlocks)
            {
                if (block is ChannelFeedItemTextBlock)
                {
                    text = ((ChannelFeedItemTextBlock)block).Text;
                    // Every 0x2028 character in the text is turned into a newline before the text
                    // is sent.
                    text = text.Replace(((char)0x2028).ToString(), "\n");
                }

                if (block is SimplePostImageBlock)
                {
                    // The RemoteSourceUrl values collected here are sent to the Graph API as URLs,
                    // so the media must already be uploaded somewhere it can be fetched.
                    mediaUrls.Add(((SimplePostImageBlock)block).MediaAttachment.RemoteSourceUrl);
                    attachmentType = MediaAttachmentType.Image;
                }

                if (block is SimplePostMediaBlock)
                {
                    mediaUrls.Add(((SimplePostMediaBlock)block).MediaAttachment.RemoteSourceUrl);
                    attachmentType = MediaAttachmentType.Video;
                }
            }

            return new Tuple<string, IList<string>, MediaAttachmentType?>(text, mediaUrls, attachmentType);
        }

        /// <summary>
        /// Runs the OAuth sign-in in the system browser, then uses the token to store the user id,
        /// the first Page and its token, and, if permitted and present, the Page's Instagram
        /// Business account. Cancellation and errors before the token is obtained return silently
        /// and leave storage unchanged.
        /// </summary>
        private async Task AuthFacebook()
        {
            var clientId = "FACEBOOK-APP-ID";
            var scopes = new List<string>()
            {
                "pages_read_engagement", "pages_show_list", "instagram_content_publish", "pages_manage_posts",
                "instagram_basic"
            };
            // A new random GUID is sent as the state value on each attempt.
            Guid stateGuid = Guid.NewGuid();

            var url = "";
            //Authentication and start new session.  To reload from keystore then forceNewAuthSession == false

            var callbackScheme = "fb" + clientId + "://authorize";

            var authUrl = DialogBaseUrl + "/v7.0/dialog/oauth";
            // response_type asks for the token and the granted scopes to come back in the
            // redirect, so no code exchange follows.
            url += authUrl + "?client_id=" + clientId + "&redirect_uri=" + callbackScheme + "&scope=" +
                   string.Join(",", scopes) +
                   "&response_type=token%20granted_scopes" + $"&state={stateGuid}";

            var uri = new Uri(url);
            // "yes" is stored by DisconnectSession and by a successful Page lookup, so a sign-in
            // after unlinking uses an ephemeral session without the earlier cookies.
            var forceNewAuthSession = await GetSecureAccessItem(SecureStorageForceNewAuthSession) == "yes";
            WebAuthenticatorResult authResult;

            try
            {
                authResult = await WebAuthenticator.AuthenticateAsync(
                    new WebAuthenticatorOptions
                    {
                        Url = uri,
                        CallbackUrl = new Uri(callbackScheme),
                        PrefersEphemeralWebBrowserSession = forceNewAuthSession
                    });
            }
            catch (Exception e)
            {
                // Any exception from the authenticator, including the user closing the browser,
                // ends the flow with no changes.
                return;
            }

            // A result without a token is likewise ignored.
            var accessToken = authResult?.AccessToken;
            if (accessToken == null)
            {
                return;
            }

            _trackEventManager.TrackSimplePostSocialSharingEvent("Successfully authenticated Facebook, User: " +
                                                                 _userModel.CurrentUser.Email + ", Account: " +
                                                                 _accountsModel.SelectedAccount.Name);
            await SetSecureAccessItem(SecureStorageUserAccessToken, accessToken);
            var requestUrl = GraphBaseUrl + "/me?fields=id&access_token=" + accessToken;
            var response = await DoRequest(requestUrl, "GET");
            var fbUserId = response["id"].ToString();
            await SetSecureAccessItem(SecureStorageFBUserId, fbUserId);
            //Now lets get the page and page access token
            var userId = await GetSecureAccessItem(SecureStorageFBUserId);
            var pagesUrl = GraphBaseUrl + "/" + userId +
                           "/accounts?fields=name,access_token&access_token=" +
                           accessToken;
            // Only the first Page returned for the user is used; there is no choice when the user
            // manages several.
            JArray data = (JArray)((JObject)(await DoRequest(pagesUrl, "GET")))["data"];
            if (data.Count > 0)
            {
                await SetSecureAccessItem(SecureStorageFBPageName, data[0]["name"].ToString());
                await SetSecureAccessItem(SecureStorageFBPageId, data[0]["id"].ToString());
                await SetSecureAccessItem(SecureStoragePageAccessToken, data[0]["access_token"].ToString());
                // Set to "yes" here, but SetConnectButtonStates at the end sees the new page token
                // and sets it back to "no".
                await SetSecureAccessItem(SecureStorageForceNewAuthSession, "yes");
                FacebookSharingEnabled = true;
                await SetSecureAccessItem(SecureStorageFacebookEnabled, "yes");

                //Lets check the permissions were granted
                var userAccessToken2 = await GetSecureAccessItem(SecureStorageUserAccessToken);
                var permissionsUrl = GraphBaseUrl + "/me/permissions?access_token=" + userAccessToken2;
                JObject permissionsResp = await DoRequest(permissionsUrl, "GET");

                await SetSecureAccessItem(SecureStorageFacebookEnabled, "yes");

                //Now lets check if instagram is linked to the selected Facebook page and store the IG business id
                var igPerm = ((JArray)permissionsResp["data"]).ToObject<List<GraphPermission>>().FirstOrDefault(p =>
                    p.permission == "instagram_content_publish" && p.status == "granted");
                if (igPerm != null)
                {
                    var pageId = await GetSecureAccessItem(SecureStorageFBPageId);
                    userAccessToken2 = await GetSecureAccessItem(SecureStorageUserAccessToken);
                    var instagramAccountUrl = GraphBaseUrl + "/" + pageId +
                                              "?fields=instagram_business_account&access_token=" +
                                              userAccessToken2;
                    try
                    {
                        // A Page without an instagram_business_account field makes the nested
                        // index throw; the catch swallows that, so Facebook stays linked and
                        // Instagram does not.
                        var response2 = await DoRequest(instagramAccountUrl, "GET");
                        var
                            instagramBusinessId = response2["instagram_business_account"]["id"]
                                .ToString(); //Get the instagram business account of the page
                        if (!string.IsNullOrEmpty(instagramBusinessId))
                        {
                            await SetSecureAccessItem(SecureStorageInstagramBusinessId, instagramBusinessId);
                            InstagramSharingEnabled = true;
                            await SetSecureAccessItem(SecureStorageInstagramEnabled, "yes");
                            _trackEventManager.TrackSimplePostSocialSharingEvent(
                                "Successfully authenticated Instagram, User: " + _userModel.CurrentUser.Email +
                                ", Account: " +
                                _accountsModel.SelectedAccount.Name);
                        }
                    }
                    catch (Exception e)
                    {
                        //Not all pages will have a linked instagram account
                    }
                }
            }
            else
            {
                // No Page came back, so the page token is blanked and CheckIsFacebookLinked
                // reports unlinked. Any user token and user id stored above are kept.
                await SetSecureAccessItem(SecureStoragePageAccessToken, "");
            }

            // Refreshes both titles from the values just stored; it is not awaited.
            SetConnectButtonStates();
        }

        /// <summary>
        /// For the given url and request type return the json response
        /// </summary>
        /// <param name="url">For example https://graph.facebook.com/v2.11/{your feed id}/feed</param>
        /// <param name="type">For example POST</param>
        /// <param name="data">Content to post</param>
        /// <returns>An async task containing the json response from server</returns>
        async Task<JObject> DoRequest(string url, string type, HttpContent data = null)
        {
            // Only the part before '?' is written, so access tokens passed in the query string do
            // not appear in the console output.
            Console.WriteLine(url?.Split('?')[0]);
            // A new HttpClient is created and disposed for every request.
            using (HttpClient client = new HttpClient())
            {
                HttpResponseMessage response = null;
                switch (type)
                {
                    case "GET":
                        response = await client.GetAsync(url);
                        break;
                    case "POST":
                        response = await client.PostAsync(url, data);
                        break;
                }

                // A non-success status throws HttpRequestException. The Instagram publish retry
                // loop and DoPost's catch both depend on failures surfacing this way.
                response.EnsureSuccessStatusCode();
                // The body must be a JSON object; the response is parsed as a JObject, and callers
                // index straight into it, for example ["id"].
                return JObject.Parse(await response.Content.ReadAsStringAsync());
            }
        }

        /// <summary>
        /// Serializer options for converting objects to json
        /// </summary>
        public JsonSerializerSettings JsonSerializerSettings =>
            new JsonSerializerSettings
            {
                ContractResolver = new DefaultContractResolver
                {
                    NamingStrategy = new CamelCaseNamingStrategy()
                },
                Formatting = Formatting.Indented
            };

        /// <summary>
        /// Given an object create a Json representation 
        /// </summary>
        /// <typeparam name="TData">Object type to be serialized</typeparam>
        /// <param name="data">Data to serialize</param>
        /// <returns>Json reps of data</returns>
        HttpContent SerializeJson<TData>(TData data)
        {
            // The settings use camel-case names and indented output. Properties with an explicit
            // JsonProperty name, such as those on FacebookVideoUploadRequestBody, keep that name.
            // New settings are built on every call because JsonSerializerSettings is an
            // expression-bodied property.
            return new StringContent(
                Newtonsoft.Json.JsonConvert.SerializeObject(data, JsonSerializerSettings),
                Encoding.UTF8,
                "application/json");
        }

        /// <summary>
        /// Linked permissions, permission and status (granted/declined).  Used for checking what has been granted by the user via marked via Facebook
        /// </summary>
        class GraphPermission
        {
            /// <summary>
            /// The lowercase property names match the JSON keys in the permissions response, so
            /// ToObject fills them without attributes.
            /// </summary>
            public string permission { get; set; }
            public string status { get; set; }
        }
    }
}
