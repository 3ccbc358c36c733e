/*
 * Client for channel and content-page endpoints, run over two parallel paths: one service made by
 * CreateSecureService and one made by CreateOpenAccessService, each paired with a URL builder
 * rooted at that service's own base URL. A typical call awaits WaitForServiceReady (the
 * isHighPriority overloads can skip it), builds a URL from Start(), sends the request and turns
 * DTOs into models through the translator classes. Failures are swallowed and reported as null,
 * string.Empty or false rather than thrown. The exceptions are unauthorized errors, which a few
 * open-access lookups rethrow, and input checks that run outside a try block.
 */
using PrivoDex.Core.Annotations;
using PrivoDex.Core.ApiLib.Exceptions;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.Translators;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Services
{
    /// <summary>
    /// Holds no state beyond the services, builders and push service fixed in the constructor.
    /// Every URL is built by calling Start() on one of the two shared builders before chaining path
    /// segments and parameters.
    /// </summary>
    [UsedImplicitly]
    internal class ChannelFeedService : IChannelFeedService
    {
        /// <summary>
        /// Used for everything user-specific (likes, bookmarks, comments, publishing) as well as
        /// the non-open-access reads.
        /// </summary>
        private readonly ISecureCoreWebService _service;
        private readonly ICoreWebService _openAccessService;

        /// <summary>
        /// Bound to _service.ApiBaseUrl, so URLs from this builder must go through _service and
        /// those from _openAccessBuilder through _openAccessService.
        /// </summary>
        private readonly CoreApiServiceUrlBuilder _builder;
        private readonly CoreApiServiceUrlBuilder _openAccessBuilder;

        private readonly IPushNotificationService _pushNotificationService;

        public ChannelFeedService(ICoreWebServiceFactory coreWebServiceFactory, IPushNotificationService pushNotificationService)
        {
            // Both services come from the same factory with identical arguments, differing only in
            // the kind of service created.
            _service = coreWebServiceFactory.CreateSecureService(this, 30);
            _openAccessService = coreWebServiceFactory.CreateOpenAccessService(this, 30);
            // The builders are created after the services because each one needs its service's
            // ApiBaseUrl.
            _builder = new CoreApiServiceUrlBuilder(_service.ApiBaseUrl);
            _openAccessBuilder = new CoreApiServiceUrlBuilder(_openAccessService.ApiBaseUrl);
            _pushNotificationService = pushNotificationService;
        }

        /// <summary>
        /// Normal-priority overload: it always waits for the service to be ready.
        /// </summary>
        public async Task<List<Channel>> GetChannels(CancellationToken cancellationToken)
        {
            return await GetChannels(false, cancellationToken);
        }

        /// <summary>
        /// When isHighPriority is true, the readiness wait is skipped and the request goes out at
        /// once. One ChannelDTO can translate into several Channel models, so the result is
        /// flattened with SelectMany. Any exception yields null, which callers must treat as
        /// failure, distinct from an empty list.
        /// </summary>
        public async Task<List<Channel>> GetChannels(bool isHighPriority, CancellationToken cancellationToken)
        {
            if (!isHighPriority)
            {
                await _service.WaitForServiceReady();
            }

            // The success flag is discarded. On failure the out value is null, and that null is
            // still passed to WithPushNotificationChannelParam. This line sits outside the try,
            // which is fine because TryGetPushNotificationChannelId never throws.
            _ = TryGetPushNotificationChannelId(out var pushNotificationChannelId);

            try
            {
                var url = _builder
                    .Start()
                    .GetChannels()
                    .WithPushNotificationChannelParam(pushNotificationChannelId)
                    .ToString();

                // A null response makes SelectMany throw, which the catch below turns into null.
                return (await _service.Get<List<ChannelDTO>>(url, cancellationToken)).SelectMany(dto => ChannelDTOTranslator.Translate(dto)).ToList();
            }
            catch
            {
                return null;
            }
        }

        public async Task<List<Channel>> GetOpenAccessChannels(CancellationToken cancellationToken)
        {
            return await GetOpenAccessChannels(false, cancellationToken);
        }

        /// <summary>
        /// Same flow as GetChannels, but it uses the open-access service and builder.
        /// </summary>
        public async Task<List<Channel>> GetOpenAccessChannels(bool isHighPriority, CancellationToken cancellationToken)
        {
            if (!isHighPriority)
            {
                await _openAccessService.WaitForServiceReady();
            }

            _ = TryGetPushNotificationChannelId(out var pushNotificationChannelId);

            try
            {
                var url = _openAccessBuilder
                    .Start()
                    .GetChannels()
                    .WithPushNotificationChannelParam(pushNotificationChannelId)
                    .ToString();

                return (await _openAccessService.Get<List<ChannelDTO>>(url, cancellationToken))
                    .SelectMany(dto => ChannelDTOTranslator.Translate(dto))
                    .ToList();
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a feed across several channels: the URL carries sortBy "-publishedDate" and
        /// maxResults as text (20 becomes "20"). The channels list goes to the translator together
        /// with the DTOs. There is no high-priority overload, so it always waits for readiness.
        /// </summary>
        public async Task<ChannelFeedSearchResult> GetChannelFeedItems(List<Channel> channels, int maxResults, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder
                    .Start()
                    .GetChannels()
                    .GetContentPages()
                    .WithParam("sortBy", "-publishedDate")
                    .WithParam("maxResults", maxResults.ToString())
                    .AsSummaryProjection();

                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _service.Get<List<ContentPageDTO>>(url, cancellationToken), channels);
            }
            catch
            {
                return null;
            }
        }

        public async Task<ChannelFeedSearchResult> GetOpenAccessChannelFeedItems(List<Channel> channels, int maxResults, CancellationToken cancellationToken)
        {
            await _openAccessService.WaitForServiceReady();

            try
            {
                var url = _openAccessBuilder
                    .Start()
                    .GetChannels()
                    .GetContentPages()
                    .WithParam("sortBy", "-publishedDate")
                    .WithParam("maxResults", maxResults.ToString())
                    .AsSummaryProjection();

                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _openAccessService.Get<List<ContentPageDTO>>(url, cancellationToken), channels);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches one channel's content pages. channel.Id is read inside the try, so a null
        /// channel yields null instead of an exception.
        /// </summary>
        public async Task<ChannelFeedSearchResult> GetChannelFeedItems(Channel channel, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder
                    .Start()
                    .WithChannel(channel.Id)
                    .GetContentPages()
                    .AsSummaryProjection();

                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _service.Get<List<ContentPageDTO>>(url, cancellationToken), channel);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the open-access variant, the URL is built before the try, so an exception from
        /// WithSearchCriteria reaches the caller rather than becoming null.
        /// </summary>
        public async Task<ChannelFeedSearchResult> SearchChannelFeedItems(List<Channel> channels, SearchCriteria searchCriteria, int maxResults, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            var url = _builder
                    .Start()
                    .WithSearchCriteria(searchCriteria, maxResults)
                    .AsSummaryProjection();

            try
            {
                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _service.Get<List<ContentPageDTO>>(url, cancellationToken), channels);
            }
            catch
            {
                return null;
            }
        }

        public async Task<ChannelFeedSearchResult> SearchOpenAccessChannelFeedItems(List<Channel> channels, SearchCriteria searchCriteria, int maxResults, CancellationToken cancellationToken)
        {
            await _openAccessService.WaitForServiceReady();

            try
            {
                var url = _openAccessBuilder
                    .Start()
                    .WithSearchCriteria(searchCriteria, maxResults)
                    .AsSummaryProjection();

                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _openAccessService.Get<List<ContentPageDTO>>(url, cancellationToken), channels);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Fetches the raw JSON at high priority, so there is no readiness wait, then unwraps its
        /// Data property. When the fetch fails, the JSON is string.Empty, which Json.NET
        /// deserializes to null, so this method returns null. Malformed JSON throws and is not
        /// caught here.
        /// </summary>
        public async Task<ChannelFeedItemContent> GetChannelFeedItemContent(Guid channelFeedItemId)
        {
            var result = JsonConvert.DeserializeObject<StandardResponse<ContentPageDTO>>(await GetChannelFeedItemContentJson(channelFeedItemId, true));

            return result == null ? null : ContentPageDTOTranslator.TranslateChannelFeedItemContent(result.Data);
        }

        public async Task<ChannelFeedItemContent> GetOpenAccessChannelFeedItemContent(Guid channelFeedItemId)
        {
            var result = JsonConvert.DeserializeObject<StandardResponse<ContentPageDTO>>(await GetOpenAccessChannelFeedItemContentJson(channelFeedItemId, true));

            return result == null ? null : ContentPageDTOTranslator.TranslateChannelFeedItemContent(result.Data);
        }

        /// <summary>
        /// Normal-priority overload that waits for readiness first.
        /// </summary>
        public async Task<string> GetChannelFeedItemContentJson(Guid channelFeedItemId)
        {
            return await GetChannelFeedItemContentJson(channelFeedItemId, false);
        }

        /// <summary>
        /// Returns the response body unparsed, using the full projection rather than the summary
        /// one; it takes no cancellation token. Failure gives string.Empty, not null, and
        /// GetChannelFeedItemContent depends on that.
        /// </summary>
        public async Task<string> GetChannelFeedItemContentJson(Guid channelFeedItemId, bool isHighPriority)
        {
            if (!isHighPriority)
            {
                await _service.WaitForServiceReady();
            }

            try
            {
                return await _service.Get(_builder
                    .Start()
                    .WithContentPage(channelFeedItemId)
                    .AsFullProjection());
            }
            catch
            {
                return string.Empty;
            }
        }

        public async Task<string> GetOpenAccessChannelFeedItemContentJson(Guid channelFeedItemId)
        {
            return await GetOpenAccessChannelFeedItemContentJson(channelFeedItemId, false);
        }

        /// <summary>
        /// Open-access twin of GetChannelFeedItemContentJson, with the same string.Empty result on
        /// failure.
        /// </summary>
        public async Task<string> GetOpenAccessChannelFeedItemContentJson(Guid channelFeedItemId, bool isHighPriority)
        {
            if (!isHighPriority)
            {
                await _openAccessService.WaitForServiceReady();
            }

            try
            {
                var url = _openAccessBuilder
                    .Start()
                    .WithContentPage(channelFeedItemId)
                    .AsFullProjection();

                return await _openAccessService.Get(url);
            }
            catch
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Attachments are split by MediaType: Video ids go to MediaBlockSrouceIds and Image ids to
        /// ImageSrouceIds, and other types are dropped. For example, one image and two videos give
        /// lists of length 1 and 2. A null attachment list makes Where throw before the try, so
        /// that error reaches the caller.
        /// </summary>
        public async Task<Comment> PublishComment(ChannelFeedItem targetContent, Comment targetComment, string commentText, IList<IMediaAttachment> commentAttachments)
        {
            await _service.WaitForServiceReady();

            var request = new PostAppCommentDTO
            {
                CommentText = commentText,
                MediaBlockSrouceIds = commentAttachments.Where(a => a.MediaType == MediaAttachmentType.Video).Select(a => a.RemoteSourceId).ToList(),
                ImageSrouceIds = commentAttachments.Where(a => a.MediaType == MediaAttachmentType.Image).Select(a => a.RemoteSourceId).ToList()
            };

            // TargetCommentId is set only when replying to a comment; otherwise the DTO's default
            // value is sent.
            if (targetComment != null)
            {
                request.TargetCommentId = targetComment.Id;
            }

            try
            {
                // Post returns the body as a string, which is deserialized into a CommentDTO and
                // translated together with the content item's id. Any failure gives null.
                return CommentDTOTranslator.Translate(JsonConvert.DeserializeObject<CommentDTO>(await _service
                    .Post(_builder.Start().Comments(targetContent.Id), request)), targetContent.Id);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Sends a POST with no body; success means only that no exception was thrown, and the
        /// response is ignored.
        /// </summary>
        public async Task<bool> Like(ChannelFeedItem item)
        {
            await _service.WaitForServiceReady();

            try
            {
                await _service.Post(_builder.Start().Likes(item.Id));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Unliking uses its own POST endpoint rather than a DELETE on the likes path.
        /// </summary>
        public async Task<bool> Unlike(ChannelFeedItem item)
        {
            await _service.WaitForServiceReady();

            try
            {
                await _service.Post(_builder.Start().Unlikes(item.Id));
                return true;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> SetBookmark(ChannelFeedItem item)
        {
            await _service.WaitForServiceReady();

            try
            {
                await _service.Post(_builder.Start().Bookmarks(item.Id));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a DELETE on the same bookmarks path that SetBookmark POSTs to.
        /// </summary>
        public async Task<bool> RemoveBookmark(ChannelFeedItem item)
        {
            await _service.WaitForServiceReady();

            try
            {
                await _service.Delete(_builder.Start().Bookmarks(item.Id));
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Sends a DELETE on the channel/content-page path, so item.ChannelId must identify the
        /// channel the item was published in.
        /// </summary>
        public async Task<bool> UnpublishChannelFeedItem(ChannelFeedItem item)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder
                    .Start()
                    .WithChannel(item.ChannelId)
                    .WithContentPage(item.Id)
                    .ToString();

                await _service.Delete(url);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public async Task<bool> ReportInappropriateChannelFeedItem(ChannelFeedItem item, CancellationToken cancellation)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder
                    .Start()
                    .ReportContentPage(item.Id)
                    .ToString();

                await _service.Post(url);

                return true;
            }
            catch
            {
                return false;
            }
        }

        public async Task<ChannelFeedSearchResult> GetChannelFeedItemById(Channel channel, Guid channelFeedItemId, CancellationToken cancellationToken)
        {
            return await GetChannelFeedItemById(channel, channelFeedItemId, false, cancellationToken);
        }

        /// <summary>
        /// There are three outcomes: the translated item; an empty ChannelFeedSearchResult when the
        /// server answers 404, which lets callers tell a missing item from a failed call; or null
        /// for every other failure.
        /// </summary>
        public async Task<ChannelFeedSearchResult> GetChannelFeedItemById(Channel channel, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken)
        {
            if (!isHighPriority)
            {
                await _service.WaitForServiceReady();
            }

            try
            {
                var url = _builder
                    .Start()
                    .WithContentPage(channelFeedItemId)
                    .AsSummaryProjection();

                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _service.Get<ContentPageDTO>(url, cancellationToken), channel);
            }
            catch (HttpFailedRequestException e)
            {
                // Only NotFound is mapped. Other status codes leave the catch, fall through and
                // reach the final return null.
                if (e.StatusCode == HttpStatusCode.NotFound)
                {
                    return new ChannelFeedSearchResult();
                }
            }
            catch (Exception e)
            {
                // Non-HTTP exceptions are only written to debug output before null is returned.
                Debug.WriteLine(e);
            }

            return null;
        }

        public async Task<ChannelFeedSearchResult> GetOpenAccessChannelFeedItemById(Channel channel, Guid channelFeedItemId, CancellationToken cancellationToken)
        {
            return await GetOpenAccessChannelFeedItemById(channel, channelFeedItemId, false, cancellationToken);
        }

        /// <summary>
        /// Mirrors GetChannelFeedItemById on the open-access service, with two differences: a 404
        /// is not special-cased, and an unauthorized error propagates to the caller instead of
        /// becoming null.
        /// </summary>
        public async Task<ChannelFeedSearchResult> GetOpenAccessChannelFeedItemById(Channel channel, Guid channelFeedItemId, bool isHighPriority, CancellationToken cancellationToken)
        {
            if (!isHighPriority)
            {
                await _openAccessService.WaitForServiceReady();
            }

            try
            {
                var url = _openAccessBuilder
                    .Start()
                    .WithContentPage(channelFeedItemId)
                    .AsSummaryProjection();

                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _openAccessService.Get<ContentPageDTO>(url, cancellationToken), channel);
            }
            catch (HttpUnauthorizedRequestException e)
            {
                throw e;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e);
            }

            return null;
        }

        public async Task<Tuple<Guid, Guid>> GetItemIdsByAppShareCode(string shareCode, CancellationToken cancellationToken)
        {
            return await GetItemIdsByAppShareCode(shareCode, false, cancellationToken);
        }

        /// <summary>
        /// Resolves a share code to a (channel id, item id) pair. When PublishDetails is null, the
        /// first value is Guid.Empty, so a DTO with id X and no publish details gives (Guid.Empty,
        /// X). A null DTO throws on dto.Id and yields null.
        /// </summary>
        public async Task<Tuple<Guid, Guid>> GetItemIdsByAppShareCode(string shareCode, bool isHighPriority, CancellationToken cancellationToken)
        {
            if (!isHighPriority)
            {
                await _service.WaitForServiceReady();
            }
            try
            {
                var url = _builder
                    .Start()
                    .WithAppShareCode(shareCode)
                    .ToString();

                var dto = await _service.Get<ContentPageDTO>(url, cancellationToken);

                return new Tuple<Guid, Guid>(dto.PublishDetails?.ChannelId ?? Guid.Empty, dto.Id);
            }
            catch
            {
                return null;
            }
        }

        public async Task<Tuple<Guid, Guid>> GetOpenAccessItemIdsByAppShareCode(string shareCode, CancellationToken cancellationToken)
        {
            return await GetOpenAccessItemIdsByAppShareCode(shareCode, false, cancellationToken);
        }

        /// <summary>
        /// Same lookup on the open-access service, except that an unauthorized error is rethrown
        /// rather than turned into null.
        /// </summary>
        public async Task<Tuple<Guid, Guid>> GetOpenAccessItemIdsByAppShareCode(string shareCode, bool isHighPriority, CancellationToken cancellationToken)
        {
            if (!isHighPriority)
            {
                await _openAccessService.WaitForServiceReady();
            }

            try
            {
                var url = _openAccessBuilder
                    .Start()
                    .WithAppShareCode(shareCode)
                    .ToString();

                var dto = await _openAccessService.Get<ContentPageDTO>(url, cancellationToken);

                return new Tuple<Guid, Guid>(dto.PublishDetails?.ChannelId ?? Guid.Empty, dto.Id);
            }
            catch (HttpUnauthorizedRequestException e)
            {
                throw e;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Lists the user's bookmarked items through the bookmarks endpoint; the channels list goes
        /// to the translator together with the DTOs.
        /// </summary>
        public async Task<ChannelFeedSearchResult> GetBookmarkedChannelFeedItems(List<Channel> channels, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var url = _builder
                    .Start()
                    .GetBookmarks()
                    .AsSummaryProjection();

                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _service.Get<List<ContentPageDTO>>(url, cancellationToken), channels);
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Publishing takes two requests in order. The first POSTs the content to the content-page
        /// collection, and its response is discarded. The second POSTs to the channel/content-page
        /// path: sendWithPN sets doSendPn to "true" or "false", and isHighPriority and
        /// isForcedPopup are always "false". If the second request fails, the first has already
        /// been sent, but the method still returns null.
        /// </summary>
        public async Task<ChannelFeedItem> PublishChannelFeedItem(Channel channel, ChannelFeedItemContent content, bool sendWithPN, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var request = ContentPageDTOTranslator.TranslateChannelFeedItemContentBack(content);

                var contentPageUrl = _builder
                    .Start()
                    .GetContentPages()
                    .ToString();

                await _service.Post<ContentPageDTO, ContentPageDTO>(contentPageUrl, request, cancellationToken);

                var url = _builder
                    .Start()
                    .WithChannel(channel.Id)
                    .WithContentPage(content.ChannelFeedItemId)
                    .WithParam("isHighPriority", "false")
                    .WithParam("doSendPn", sendWithPN ? "true" : "false")
                    .WithParam("isForcedPopup", "false")
                    .ToString();

                // Only the first translated item is returned. An empty result throws on the index,
                // and that is reported as null.
                return ContentPageDTOTranslator.TranslateChannelFeedSearchResult(await _service.Post<ContentPageDTO>(url, cancellationToken), channel).ChannelFeedItems[0];
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Repeats only the first step of PublishChannelFeedItem, saving the content to the
        /// collection without a publish request, and returns the translated response.
        /// </summary>
        public async Task<ChannelFeedItemContent> UpdateChannelFeedItem(ChannelFeedItemContent content, CancellationToken cancellationToken)
        {
            await _service.WaitForServiceReady();

            try
            {
                var request = ContentPageDTOTranslator.TranslateChannelFeedItemContentBack(content);

                var contentPageUrl = _builder
                    .Start()
                    .GetContentPages()
                    .ToString();

                return ContentPageDTOTranslator.TranslateChannelFeedItemContent(await _service.Post<ContentPageDTO, ContentPageDTO>(contentPageUrl, request, cancellationToken));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Signs out only the service made by CreateSecureService; the open-access service is left
        /// as it is.
        /// </summary>
        public void SignOut()
        { 
            _service.SignOut();
        }

        /// <summary>
        /// Guards the ChannelId getter: any exception it throws gives a null id and false, so this
        /// method never throws.
        /// </summary>
        private bool TryGetPushNotificationChannelId(out string pushNotificationChannelId)
        {
            try
            {
                pushNotificationChannelId = _pushNotificationService.ChannelId;
                return true;
            }
            catch
            {
                pushNotificationChannelId = null;
                return false;
            }
        }
    }

    /// <summary>
    /// Envelope used only when deserializing content JSON. Only Data is read, and Json.NET ignores
    /// any other properties by default.
    /// </summary>
    internal class StandardResponse<T>
    {
        public T Data { get; set; }
    }
}
