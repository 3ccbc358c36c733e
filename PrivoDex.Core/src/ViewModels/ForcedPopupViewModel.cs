/*
 * Backs a popup that shows one channel feed item's content and records when viewing starts and
 * stops. Prepare must run first: it stores the feed item and content from ForcedPopupViewParams.
 * Initialize then records a start-viewing activity and returns the image preload task for that
 * content. CloseCommand records the matching stop-viewing activity before closing with a true
 * result. Document and media commands are built from the stored feed item on each request and are
 * null when no item was given. Button blocks open their action URL through the platform services
 * after a content event is tracked.
 */
using System;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Utilities;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Controllers;
using PrivoDex.Core.Controls;
using PrivoDex.Core.Extensions;
using PrivoDex.Core.Managers;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PrivoDex.Core.ViewModels
{
    public class ForcedPopupViewModel : BaseNetworkStatusMonitoringViewModel<ForcedPopupViewParams, bool>,
        IChannelFeedItemContentViewModel
    {
        private readonly IAnalyticsController _analyticsController;
        private readonly MediaTappedCommandFactory _mediaTappedCommandFactory;
        private readonly DocummentTappedCommandFactory _docummentTappedCommandFactory;
        private readonly IMvxNavigationService _navigationService;
        private readonly IPlatformServices _platformServices;
        private readonly ITrackEventManager _trackEventManager;
        private ChannelFeedItem _popupFeedItem;
        private ChannelFeedItemContent _popupContent;

        public ForcedPopupViewModel(
            IAnalyticsController analyticsController,
            MediaTappedCommandFactory mediaTappedCommandFactory,
            DocummentTappedCommandFactory docummentTappedCommandFactory,
            IMvxNavigationService navigationService,
            IPlatformServices platformServices,
            ITrackEventManager trackEventManager,
            INetworkStatusController networkStatusController) : base(
            networkStatusController)
        {
            _analyticsController = analyticsController;
            _mediaTappedCommandFactory = mediaTappedCommandFactory;
            _docummentTappedCommandFactory = docummentTappedCommandFactory;
            _navigationService = navigationService;
            _platformServices = platformServices;
            _trackEventManager = trackEventManager;
        }

        public ChannelFeedItemContent PopupContent
        {
            get => _popupContent;
            private set
            {
                // Reference comparison: assigning the same content object again raises no
                // notification.
                if (_popupContent == value)
                {
                    return;
                }

                _popupContent = value;
                RaisePropertyChanged(nameof(PopupContent));
            }
        }

        public IMvxCommand CloseCommand => new MvxCommand(() =>
        {
            // Stop-viewing is only recorded when a feed item exists, the same guard Initialize
            // uses, so start and stop activities come in pairs.
            if (_popupFeedItem != null)
            {
                _analyticsController.RecordActivity(AnalyticsActivityType.StopViewingContent,
                    _popupFeedItem, DateTime.UtcNow);
            }

            // The true passed here is the bool result this view model returns to its caller on
            // close.
            _navigationService.Close(this, true);
        });

        public IMvxCommand OpenContentAuthorFeedPageCommand => null;

        /// <summary>
        /// Evaluated on each read, so a binding that reads it before Prepare sees null, and a read
        /// afterwards gets a fresh command for the stored item.
        /// </summary>
        public IMvxCommand PreviewDocumentCommand => _popupFeedItem == null
            ? null
            : _docummentTappedCommandFactory.Create(_popupFeedItem);

        public IMvxCommand ExecuteButtonActionCommand =>
            new MvxCommand<ChannelFeedItemButtonBlock>(block =>
            {
                _trackEventManager.TrackContentEvent("Execute button block action");
                // A new BrowserOptions instance, with no properties set, is passed for every link
                // that is opened.
                _platformServices.OpenLink(block.ActionUrl, new BrowserOptions());
            });

        public IMvxCommand EditContentCommand { get; }
        public bool IsContentEditModeEnabled { get; }

        public IMvxCommand GetMediaTappedCommand(IVideoPlayer videoPlayer) =>
            _popupFeedItem == null
                ? null
                : _mediaTappedCommandFactory.Create(videoPlayer, _popupFeedItem);

        public override void Prepare(ForcedPopupViewParams parameter)
        {
            _popupFeedItem = parameter.PopupFeedItem;
            PopupContent = parameter.PopupContent;
        }

        public override Task Initialize()
        {
            if (_popupFeedItem != null)
            {
                _analyticsController.RecordActivity(AnalyticsActivityType.StartViewingContent,
                    _popupFeedItem, DateTime.UtcNow);
            }

            // PopupContent is used directly here, so Prepare must have supplied content before
            // Initialize runs; the returned task is the image preload itself.
            return PopupContent.PreloadContentImages();
        }

        public IMvxCommand LikeToggleCommand => throw new Exception("Not Implemented");
        public IMvxCommand UnlikeToggleCommand => throw new Exception("Not Implemented");
        public IMvxCommand ViewResponsesCommand => throw new NotSupportedException();
        public int LikeCount => throw new NotSupportedException();
    }
}
