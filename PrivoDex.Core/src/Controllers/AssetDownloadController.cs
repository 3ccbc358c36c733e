/*
 * Downloads and removes the assets of download manifests through a queue processor, persisting
 * each asset's status in the downloaded-assets model. Broker messages request a manifest download
 * or removal; the handlers record the assets and enqueue them. ProcessItem, installed as the
 * queue's processor, downloads New assets or deletes Removing ones, then checks whether the whole
 * manifest has finished and publishes a completion message. Resume re-enqueues interrupted work
 * from stored state at construction and whenever the network comes back, while losing the network
 * cancels processing. Progress events from the platform downloader mark the asset Downloading and
 * are republished per asset.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Events;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Network;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.Controllers
{
    public class AssetDownloadController : IAssetDownloadController
    {
        private readonly IMessageBroker _messageBroker;
        private readonly IAssetDownloader _assetDownloader;
        private readonly ILogger _logger;
        private readonly IDownloadedAssetsModel _downloadedAssetsModel;
        private readonly IQueueProcessor<DownloadAsset> _downloadAssetQueueProcessor;

        public AssetDownloadController(ILogManager logManager, IMessageBroker messageBroker,
            IPlatformServices platformServices, IDownloadedAssetsModel downloadedAssetsModel,
            INetworkStatusController networkStatusController, IQueueProcessor<DownloadAsset> queueProcessor)
        {
            _messageBroker = messageBroker;
            _downloadedAssetsModel = downloadedAssetsModel;
            _logger = logManager.GetLog();
            _messageBroker.Subscribe<DownloadManifestMessage>(DownloadManifestMessageHandler);
            _messageBroker.Subscribe<RemoveDownloadedManifestMessage>(RemoveDownloadedManifestMessageHandler);
            _assetDownloader = platformServices.AssetDownloader;
            _assetDownloader.AssetDownloadProgress += Downloader_DownloadProgress;
            _downloadAssetQueueProcessor = queueProcessor;
            // The processor is set before Resume runs below, so items enqueued during start-up
            // have a handler.
            _downloadAssetQueueProcessor.SetProcessor(ProcessItem);
            networkStatusController.NetworkStatusChanged += NetworkStatusController_NetworkStatusChanged;
            Resume();
        }

        /// <summary>
        /// Runs on the thread pool without being awaited. Downloading and Failed assets are reset
        /// to New and requeued, so an interrupted download restarts, and ProcessItem resets its
        /// progress to 0. New and Removing assets are requeued unchanged. Downloaded assets are
        /// requeued only when their file no longer exists. Any other status throws, which stops the
        /// loop over the remaining assets.
        /// </summary>
        public void Resume()
        {
            Task.Run(async () =>
            {
                var assets = await _downloadedAssetsModel.GetDownloadAssets();
                if (assets == null)
                {
                    return;
                }

                foreach (var asset in assets)
                {
                    switch (asset.DownloadStatus)
                    {
                        case DownloadStatus.Downloading:
                        case DownloadStatus.Failed:
                            // The reset is in memory only; ProcessItem persists the status when it
                            // handles the item.
                            asset.DownloadStatus = DownloadStatus.New;
                            _downloadAssetQueueProcessor.Enqueue(asset);
                            break;
                        case DownloadStatus.New:
                        case DownloadStatus.Removing:
                            _downloadAssetQueueProcessor.Enqueue(asset);
                            break;
                        case DownloadStatus.Downloaded:
                            if (!_assetDownloader.AssetExists(asset))
                            {
                                asset.DownloadStatus = DownloadStatus.New;
                                _downloadAssetQueueProcessor.Enqueue(asset);
                            }

                            break;
                        default:
                            throw new ArgumentOutOfRangeException();
                    }
                }
            });
        }

        /// <summary>
        /// All Downloaded publishes Downloaded. A mix of only Downloaded and Failed publishes
        /// Failed. Anything still New, Downloading or Removing publishes nothing yet. For example,
        /// with three assets, Downloaded/Downloaded/Failed gives Failed, while
        /// Downloaded/Downloaded/New gives no message.
        /// </summary>
        private async Task CheckDownloadComplete(DownloadAsset asset)
        {
            var downloadManifest = await _downloadedAssetsModel.GetDownloadManifest(asset.DownloadManifestId);
            if (downloadManifest != null)
            {
                if (downloadManifest.DownloadAssets.All(a => a.DownloadStatus == DownloadStatus.Downloaded))
                {
                    await _messageBroker.PublishAsync(
                        new ManifestDownloadCompleteMessage(downloadManifest, DownloadStatus.Downloaded));
                }
                else if (downloadManifest.DownloadAssets.All(a =>
                    a.DownloadStatus == DownloadStatus.Downloaded || a.DownloadStatus == DownloadStatus.Failed))
                {
                    await _messageBroker.PublishAsync(
                        new ManifestDownloadCompleteMessage(downloadManifest, DownloadStatus.Failed));
                }
            }
        }

        /// <summary>
        /// Called after each single removal, so only the removal that leaves the manifest with no
        /// assets deletes the manifest and publishes completion.
        /// </summary>
        private async Task CheckRemoveComplete(DownloadAsset asset)
        {
            var assets = await _downloadedAssetsModel.GetDownloadAssets(asset.DownloadManifestId);
            if (assets.Count == 0)
            {
                await _downloadedAssetsModel.RemoveDownloadManifest(asset.DownloadManifestId);
                await _messageBroker.PublishAsync(new ManifestRemovalCompleteMessage(asset.DownloadManifestId));
            }
        }

        private void NotifyAssetDownloadProgress(DownloadAsset asset)
        {
            // The publish is not awaited, so progress reporting does not hold up the download.
            _messageBroker.PublishAsync(new AssetDownloadStatusMessage(asset));
        }

        private void NetworkStatusController_NetworkStatusChanged(object sender, NetworkStatusEventArgs e)
        {
            // Any change to Unavailable cancels processing, and any change away from Unavailable
            // resumes. A change between two other statuses does nothing.
            if (e.NewStatus == NetworkStatus.Unavailable)
            {
                _downloadAssetQueueProcessor.CancelProcessing();
            }
            else if (e.OldStatus == NetworkStatus.Unavailable)
            {
                Resume();
            }
        }

        private void Downloader_DownloadProgress(object sender, AssetDownloaderEventArgs args)
        {
            args.DownloadAsset.DownloadStatus = DownloadStatus.Downloading;
            NotifyAssetDownloadProgress(args.DownloadAsset as DownloadAsset);
        }

        /// <summary>
        /// An unknown manifest is stored and all its assets are queued. For a known manifest, only
        /// assets not already recorded as Downloaded (matched by URL) are queued. For example, a
        /// known manifest of three assets with two already Downloaded queues one. When nothing
        /// needs downloading, completion is published immediately.
        /// </summary>
        private void DownloadManifestMessageHandler(DownloadManifestMessage message)
        {
            Task.Run(async () =>
            {
                var manifest = await _downloadedAssetsModel.GetDownloadManifest(message.Manifest.Id);
                var assets = manifest == null ? message.Manifest.DownloadAssets : new System.Collections.Generic.List<DownloadAsset>();

                if (manifest == null)
                {
                    manifest = message.Manifest;
                    _downloadedAssetsModel.AddDownloadManifest(manifest);
                }
                else
                {
                    foreach (DownloadAsset asset in message.Manifest.DownloadAssets)
                    {
                        var existingAsset = await _downloadedAssetsModel.GetDownloadAsset(asset.AssetUrl);
                        if (existingAsset == null || existingAsset.DownloadStatus != DownloadStatus.Downloaded)
                            assets.Add(asset);
                    }
                }
                
                if (assets.Count == 0)
                    _messageBroker.PublishAsync(new ManifestDownloadCompleteMessage(manifest, DownloadStatus.Downloaded));
                else
                {
                    foreach (DownloadAsset asset in assets)
                    {
                        await _downloadedAssetsModel.AddDownloadAsset(asset);
                        _downloadAssetQueueProcessor.Enqueue(asset);
                    }
                }
            });
        }

        /// <summary>
        /// A manifest with no stored assets is removed and reported complete at once. Otherwise
        /// each asset is persisted as Removing and queued, and ProcessItem deletes it while
        /// CheckRemoveComplete finishes the manifest.
        /// </summary>
        private void RemoveDownloadedManifestMessageHandler(RemoveDownloadedManifestMessage message)
        {
            Task.Run(async () =>
            {
                var assets = await _downloadedAssetsModel.GetDownloadAssets(message.DownloadManifestId);
                if (assets.Count == 0)
                {
                    await _downloadedAssetsModel.RemoveDownloadManifest(message.DownloadManifestId);
                    await _messageBroker.PublishAsync(
                        new ManifestRemovalCompleteMessage(message.DownloadManifestId));
                }
                else
                {
                    foreach (DownloadAsset asset in assets)
                    {
                        asset.DownloadStatus = DownloadStatus.Removing;
                        await _downloadedAssetsModel.AddDownloadAsset(asset);
                        _downloadAssetQueueProcessor.Enqueue(asset);
                    }
                }
            });
        }

        /// <summary>
        /// Only New and Removing assets are acted on; items with any other status are skipped.
        /// </summary>
        private async Task ProcessItem(DownloadAsset asset, CancellationTokenSource cancellationTokenSource)
        {
            switch (asset.DownloadStatus)
            {
                case DownloadStatus.New:
                    _logger.Debug("Downloading asset - " + asset.AssetUrl);
                    asset.DownloadStatus = DownloadStatus.Downloading;
                    asset.DownloadProgress = 0;
                    // Persisting Downloading before the transfer means a restart finds the asset
                    // as Downloading, and Resume resets it to New.
                    await _downloadedAssetsModel.AddDownloadAsset(asset);
                    NotifyAssetDownloadProgress(asset);

                    string assetFileLocation;
                    try
                    {
                        assetFileLocation = await _assetDownloader.DownloadAsset(asset);
                    }
                    catch (UnauthorizedAccessException)
                    {
                        PushBackOntoQueue(asset);
                        return;
                    }

                    // A null location means the download failed; the asset stays Failed until
                    // Resume requeues it.
                    if (assetFileLocation == null)
                    {
                        _logger.Debug("Asset download failed - " + asset.AssetUrl);
                        asset.DownloadStatus = DownloadStatus.Failed;
                    }
                    else
                    {
                        _logger.Debug("Asset downloaded - " + asset.AssetUrl);
                        asset.LocalRelativePath = assetFileLocation;
                        asset.DownloadStatus = DownloadStatus.Downloaded;
                    }

                    // Saved before CheckDownloadComplete because that check reads asset statuses
                    // back from the model.
                    await _downloadedAssetsModel.AddDownloadAsset(asset);
                    await CheckDownloadComplete(asset);
                    break;

                case DownloadStatus.Removing:
                    _logger.Debug("Removing asset - " + asset.AssetUrl);
                    // The file is deleted only if present, but the record is removed either way,
                    // so a missing file still completes the removal.
                    if (_assetDownloader.AssetExists(asset))
                    {
                        await _assetDownloader.RemoveAsset(asset);
                    }

                    await _downloadedAssetsModel.RemoveDownloadedAsset(asset);
                    _logger.Debug("Asset removed - " + asset.AssetUrl);
                    await CheckRemoveComplete(asset);
                    break;
            }
        }

        private void PushBackOntoQueue(DownloadAsset asset)
        {
            asset.DownloadStatus = DownloadStatus.New;
            _downloadAssetQueueProcessor.Enqueue(asset);
        }
    }
}
