/*
 * Takes channel feed items offline and back online through the message broker, and serves their
 * stored content for offline reading. A download request fetches the item's content JSON from the
 * web service, stores it, translates it into blocks and publishes a manifest of every asset URL
 * for the download side to fetch. Completion and status messages are matched back to feed items by
 * the manifest id, which is the item id, and drive the item's OfflineState between Downloading,
 * Offline, Removing and Online. Removal deletes the stored JSON, asks for the manifest to be
 * removed, and on completion restores the item's asset references from the persistent store before
 * saving. Offline reading parses the stored JSON again and swaps each downloaded asset URL for its
 * local path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Controllers.ValueObjects;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Models.Translators;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.PersistentStore;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using Newtonsoft.Json;

namespace PrivoDex.Core.Controllers
{
    /// <summary>
    /// Holds no download state of its own; progress lives on each ChannelFeedItem's OfflineState,
    /// the JSON data store and the downloaded assets model.
    /// </summary>
    internal class ChannelFeedItemDownloadController : IChannelFeedItemDownloadController
    {
        private readonly ILogger _logger;
        private readonly IPlatformServices _platformServices;
        private readonly IInvocationManager _invocationManager;
        private readonly IMessageBroker _messageBroker;
        private readonly IChannelFeedService _channelFeedService;
        private readonly IDownloadedAssetsModel _downloadAssetsModel;
        private readonly IChannelFeedModel _channelFeedModel;
        private readonly IContentJsonObjectDataStore _detailJsonDataStore;
        private readonly IPersistentStore<ChannelFeedItem> _channelFeedItemStore;
        private readonly ITrackEventManager _trackEventManager;

        public ChannelFeedItemDownloadController(ILogManager logManager, IPlatformServices platformServices,
            IMessageBroker messageBroker, IChannelFeedService channelFeedService,
            IDownloadedAssetsModel downloadAssetsModel, IChannelFeedModel channelFeedModel,
            IContentJsonObjectDataStore detailJsonDataStore, IPersistentStore<ChannelFeedItem> channelFeedItemStore, IInvocationManager invocationManager, ITrackEventManager trackEventManager)
        {
            _messageBroker = messageBroker;
            _channelFeedService = channelFeedService;
            _downloadAssetsModel = downloadAssetsModel;
            _channelFeedModel = channelFeedModel;
            _detailJsonDataStore = detailJsonDataStore;
            _channelFeedItemStore = channelFeedItemStore;
            _logger = logManager.GetLog();
            _platformServices = platformServices;
            _invocationManager = invocationManager;
            _trackEventManager = trackEventManager;

            // Subscribing after every field is assigned means no handler can run against an unset
            // dependency; the handlers are live from construction on.
            _messageBroker.Subscribe<DownloadOnlineChannelFeedItemMessage>(DownloadOnlineChannelFeedItemMessageHandler);
            _messageBroker.Subscribe<RemoveOfflineChannelFeedItemMessage>(RemoveOfflineChannelFeedItemMessageHandler);
            _messageBroker.Subscribe<ManifestDownloadCompleteMessage>(ManifestDownloadCompleteMessageHandler);
            _messageBroker.Subscribe<ManifestRemovalCompleteMessage>(ManifestRemovalCompleteMessageHandler);
            _messageBroker.Subscribe<AssetDownloadStatusMessage>(AssetDownloadStatusMessageHandler);
        }
        
        /// <summary>
        /// Returns null for a null item or when no JSON is stored for its id; otherwise the parsed
        /// content with any URL that has a recorded download asset rewritten to a local location.
        /// </summary>
        public async Task<ChannelFeedItemContent> GetChannelFeedItemOfflineContent(ChannelFeedItem item)
        {
            if (item == null)
            {
                return null;
            }
            
            // retrieve JSON from the disk
            string detailJsonString = await _detailJsonDataStore.GetJson(item.Id);
            if (detailJsonString == null)
            {
                return null;
            }
            
            // deserialize and translate it to its respective object representation
            StandardResponse<ContentPageDTO> response = JsonConvert.DeserializeObject<StandardResponse<ContentPageDTO>>(detailJsonString);
            ChannelFeedItemContent content = ContentPageDTOTranslator.TranslateChannelFeedItemContent(response.Data);
            
            // replace URL with local absolute path
            await ReplaceChannelFeedItemContentAssetsWithOffline(content);
            
            return content;
        }
        
        private async void DownloadOnlineChannelFeedItemMessageHandler(DownloadOnlineChannelFeedItemMessage message)
        {
            // The event is tracked before the null check, so a message without an item is still
            // counted.
            _trackEventManager.TrackContentEvent("Download for Offline Viewing");

            ChannelFeedItem item = message.Item;
            if (item == null)
            {
                return;
            }
            
            // change Offline State to Downloading
            item.OfflineState = ChannelFeedItemOfflineState.Downloading;
            
            // retrieve JSON from the web services
            string jsonString;
            try
            {
                // Open access mode picks a different service endpoint; both return the raw JSON
                // string for the item id.
                if (AppConfigManager.Current.IsOpenAccessMode)
                {
                    jsonString = await _channelFeedService.GetOpenAccessChannelFeedItemContentJson(item.Id);
                }
                else
                {
                    jsonString = await _channelFeedService.GetChannelFeedItemContentJson(item.Id);
                }
            }
            catch (Exception e)
            {
                _logger.Error(e.Message);
                jsonString = null;
            }
            
            // A thrown error and a null reply are handled alike: the item goes back to Online and
            // nothing is stored.
            if (jsonString == null)
            {
                item.OfflineState = ChannelFeedItemOfflineState.Online;
                return;
            }
            
            // save JSON to disk
            _detailJsonDataStore.WriteJson(item.Id, jsonString);

            try {
                StandardResponse<ContentPageDTO> response = JsonConvert.DeserializeObject<StandardResponse<ContentPageDTO>>(jsonString);
                // A null translation is turned into an exception so it takes the same rollback
                // path as a parse failure.
                item.Content = ContentPageDTOTranslator.TranslateChannelFeedItemContent(response.Data) ?? throw new InvalidOperationException("The item has no content to download.");
            } catch (Exception e) {
                _logger.Error(e.Message);
                _detailJsonDataStore.DeleteJson(item.Id);
                item.OfflineState = ChannelFeedItemOfflineState.Online;
                return;
            }
            
            // create Download Manifest
            DownloadManifest manifest = BuildDownloadManifest(item);
            
            // send message to DownloadController to start downloading manifest
            await _messageBroker.PublishAsync(new DownloadManifestMessage(manifest));
        }
        
        private void RemoveOfflineChannelFeedItemMessageHandler(RemoveOfflineChannelFeedItemMessage message)
        {
            // As with downloads, tracking happens before the null check.
            _trackEventManager.TrackContentEvent("Remove from Offline Viewing");

            ChannelFeedItem item = message.Item;
            if (item == null)
            {
                return;
            }
            
            // change Offline State to Removing
            item.OfflineState = ChannelFeedItemOfflineState.Removing;
            
            // The JSON goes at once, but the item stays Removing until
            // ManifestRemovalCompleteMessage arrives.
            _detailJsonDataStore.DeleteJson(item.Id);   // remove JSON file from device
            _messageBroker.PublishAsync(new RemoveDownloadedManifestMessage(item.Id));  // send message to DownloadController to remove Manifest
        }
		
        /// <summary>
        /// Runs on a worker so the publisher is not held up. Every feed item with the matching id
        /// is updated, not just the first. The state becomes Offline whatever the status; only
        /// DownloadStatus.Complete also marks the stored JSON as fully downloaded.
        /// </summary>
        private void ManifestDownloadCompleteMessageHandler(ManifestDownloadCompleteMessage message)
        {
            Task.Run(async () => {
                // update status
                foreach (ChannelFeedItem item in _channelFeedModel.FeedItems.Where(i => i.Id == message.Manifest.Id))
                {
                    // The state change is marshalled to the main thread and awaited, so the saved
                    // item already carries Offline.
                    await _invocationManager.InvokeOnMainThreadAsync(() => { item.OfflineState = ChannelFeedItemOfflineState.Offline; });
                    await _channelFeedItemStore.Save(item);
                    
                    if (message.Status == DownloadStatus.Complete)
                    {
                        // mark as complete if all assets are downloaded
                        await _detailJsonDataStore.MarkDownloadComplete(item.Id);
                    }
                }
            });
        }
        
        private void ManifestRemovalCompleteMessageHandler(ManifestRemovalCompleteMessage message)
        {
            Task.Run(async () => {
                // Takes a snapshot with ToList and updates only the first matching item, unlike
                // the download completion handler.
                ChannelFeedItem item = _channelFeedModel.FeedItems.ToList().Find(i => i.Id == message.DownloadManifestId);
                if (item != null)
                {
                    await _invocationManager.InvokeOnMainThreadAsync(() => { item.OfflineState = ChannelFeedItemOfflineState.Online; });
                    // Restored references are copied onto the item before Save, so the saved copy
                    // holds them.
                    await ResetAssetReferences(item);
                    await _channelFeedItemStore.Save(item);
                }
            });
        }
        
        private void AssetDownloadStatusMessageHandler(AssetDownloadStatusMessage message)
        {
            // Status messages without an asset are ignored.
            if (message.Asset == null)
            {
                return;
            }
            
            ChannelFeedItem item = _channelFeedModel.FeedItems.ToList().Find(i => i.Id == message.Asset.DownloadManifestId);
            // Only InProgress flips the item to Downloading; every other status is left for the
            // manifest completion handler.
            if (item != null && message.Asset.DownloadStatus == DownloadStatus.InProgress)
            {
                _invocationManager.InvokeOnMainThreadAsync(() => { item.OfflineState = ChannelFeedItemOfflineState.Downloading; });
            }
        }
        
        /// <summary>
        /// Covers the same block types as BuildDownloadManifest, so each URL queued for download
        /// has a matching rewrite here; a new block type needs adding in both.
        /// </summary>
        private async Task ReplaceChannelFeedItemContentAssetsWithOffline(ChannelFeedItemContent content)
        {
            List<DownloadAsset> assets = await _downloadAssetsModel.GetDownloadAssets(content.ChannelFeedItemId);
            foreach (ChannelFeedItemContentBlock block in content.Blocks)
            {
                if (block is ChannelFeedItemTitleBlock titleBlock)
                {
                    titleBlock.AuthorAvatarUrl = ReplaceAssetUrlToLocalAbsolutePath(titleBlock.AuthorAvatarUrl, assets);
                }
                else if (block is ChannelFeedItemImageBlock imageBlock)
                {
                    imageBlock.ImageSourceUrl = ReplaceAssetUrlToLocalAbsolutePath(imageBlock.ImageSourceUrl, assets);
                }
                else if (block is ChannelFeedItemFileBlockSource fileBlock)
                {
                    fileBlock.FileSourceUrl = ReplaceAssetUrlToLocalAbsolutePath(fileBlock.FileSourceUrl, assets);
                }
                else if (block is ChannelFeedItemMediaBlock mediaBlock)
                {
                    // Media sources are rewritten as a URI, while every other asset gets a plain
                    // absolute path.
                    mediaBlock.MediaSourceUrl = ReplaceAssetUrlToLocalAbsolutePath(mediaBlock.MediaSourceUrl, assets, true);
                    mediaBlock.PreviewStillUrl = ReplaceAssetUrlToLocalAbsolutePath(mediaBlock.PreviewStillUrl, assets);
                }
            }
        }
        
        /// <summary>
        /// Matches on exact string equality and uses the first asset found. For example, with an
        /// asset whose AssetUrl equals url and LocalRelativePath is "a/b", the result is the
        /// downloader's absolute path (or URI when isUri is set) for "a/b"; with no match, url is
        /// returned unchanged.
        /// </summary>
        private string ReplaceAssetUrlToLocalAbsolutePath(string url, IEnumerable<DownloadAsset> assets, bool isUri = false)
        {
            IAssetDownloader downloader = _platformServices.AssetDownloader;
            DownloadAsset asset = assets.FirstOrDefault(a => a.AssetUrl == url);
            if (asset == null)
            {
                return url;
            }

            if (!isUri)
            {
                return downloader.GetAssetAbsolutePath(asset.LocalRelativePath);
            }

            return downloader.GetAssetAbsoluteUri(asset.LocalRelativePath);
        }
        
        /// <summary>
        /// Starts with the item's thumbnail, then adds one URL per title, image or file block and
        /// two per media block. Reads item.Content.Blocks, which the download handler sets to a
        /// non-null value before calling this.
        /// </summary>
        private static DownloadManifest BuildDownloadManifest(ChannelFeedItem item)
        {
            DownloadManifestBuilder builder = new DownloadManifestBuilder(item.Id);
            builder.AddAsset(item.ThumbnailUrl);
            
            foreach (ChannelFeedItemContentBlock block in item.Content.Blocks)
            {
                if (block is ChannelFeedItemTitleBlock titleBlock)
                {
                    builder.AddAsset(titleBlock.AuthorAvatarUrl);
                }
                else if (block is ChannelFeedItemImageBlock imageBlock)
                {
                    builder.AddAsset(imageBlock.ImageSourceUrl);
                }
                else if (block is ChannelFeedItemFileBlockSource fileBlock)
                {
                    builder.AddAsset(fileBlock.FileSourceUrl);
                }
                else if (block is ChannelFeedItemMediaBlock mediaBlock)
                {
                    builder.AddAsset(mediaBlock.MediaSourceUrl);
                    builder.AddAsset(mediaBlock.PreviewStillUrl);
                }
            }
            
            return builder.Manifest;
        }
		
		/// <summary>
		/// Loads the stored copy of the item by id and copies its ThumbnailUrl and Content onto the
		/// live item on the main thread; when nothing is stored, the item is left as it is.
		/// </summary>
		private Task ResetAssetReferences(ChannelFeedItem item)
        {
            // Unwrap flattens the nested task, so awaiting the result also waits for the
            // main-thread assignment and not just the restore.
            return _channelFeedItemStore.Restore(item.Id).ContinueWith((task) => {
                ChannelFeedItem restoredItem = task.Result;
                if (restoredItem == null)
                {
                    return Task.CompletedTask;
                }

                return _invocationManager.InvokeOnMainThreadAsync(() => {
                    item.ThumbnailUrl = restoredItem.ThumbnailUrl;
                    item.Content = restoredItem.Content;
                });
            }).Unwrap();
        }
    }
}
