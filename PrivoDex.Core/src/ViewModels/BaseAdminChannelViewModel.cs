/*
 * Base for admin screens that edit a channel's name and icon, with a generic subclass that adds a
 * typed Prepare for navigation parameters. Services come from the MvvmCross IoC container in the
 * constructor. Initialize publishes a stock-image refresh so images start loading before the icon
 * picker is opened. Changing the icon offers a stock image, the photo library or the camera. A
 * stock image becomes an attachment already marked uploaded, while a picked file becomes a
 * MediaAttachmentViewModel that is then published for upload.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.DataBinding;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using PrivoDex.Core.Utilities;

namespace PrivoDex.Core.ViewModels
{
    /// <summary>
    /// Implementing Prepare satisfies IMvxViewModel&lt;TParameter&gt;, which lets navigation hand a
    /// typed parameter to derived screens.
    /// </summary>
    public abstract class BaseAdminChannelViewModel<TParameter> : BaseAdminChannelViewModel, IMvxViewModel<TParameter>
    {
        public abstract void Prepare(TParameter parameter);
    }


    public abstract class BaseAdminChannelViewModel : MvxViewModel
    {
        MediaAttachment _iconAttachment;
        string _name;


        public BaseAdminChannelViewModel()
        {
            PlatformServices = Mvx.IoCProvider.Resolve<IPlatformServices>();
            MessageBroker = Mvx.IoCProvider.Resolve<IMessageBroker>();
            NavigationService = Mvx.IoCProvider.Resolve<IMvxNavigationService>();
        }

        public override Task Initialize()
        {
            // Start loading Stock Images the minute this page is accessed
            MessageBroker.PublishAsync(new RefreshStockImagesMessage());

            // The refresh publish is not awaited, so initialization continues without waiting for
            // stock images.
            return base.Initialize();
        }


        #region Properties


        public MediaAttachment IconAttachment
        {
            get => _iconAttachment;

            protected set
            {
                // Assigning the same value again raises no change notification.
                if (_iconAttachment == value)
                {
                    return;
                }

                _iconAttachment = value;
                RaisePropertyChanged(nameof(IconAttachment));
            }
        }

        public string Name
        {
            get => _name;

            set
            {
                if (_name == value)
                {
                    return;
                }

                _name = value;
                RaisePropertyChanged(nameof(Name));
            }
        }


        #endregion


        #region Command Properties


        public ICommand ChangeIconCommand => new MvxAsyncCommand(ChangeIconCommand_Handler);

        public ICommand DismissViewCommand => new MvxAsyncCommand(DismissViewCommand_Handler);


        #endregion


        #region Properties


        protected IPlatformServices PlatformServices { get; }

        protected IMessageBroker MessageBroker { get; }

        protected IMvxNavigationService NavigationService { get; }


        #endregion


        #region Command Handlers


        protected virtual Task ChangeIconCommand_Handler()
        {
            // Runs the whole dialog flow off the UI thread; PickChannelIcon hops back to the main
            // thread for the picker itself.
            return InvocationHelper.InvokeOnBackgroundThreadAsync(async () =>
            {
                var cancelAction = LocalizationResources.DialogButtonCancel;
                var libraryAction = LocalizationResources.DialogButtonChooseFromLibraryText;
                var cameraAction = LocalizationResources.DialogButtonUseCameraText;
                var stockImageAction = LocalizationResources.DialogButtonSelectStockImageText;

                var choice = await PlatformServices.DialogProvider.DisplayActionSheet(LocalizationResources.SelectChannelIconDialogTitle,
                                                                                      cancelAction,
                                                                                      null,
                                                                                      stockImageAction,
                                                                                      libraryAction,
                                                                                      cameraAction);

                // Choices are compared by their localized text, so these local strings must be the
                // same ones passed to the sheet.
                if (choice == cancelAction) return;

                if (choice == stockImageAction)
                {
                    var param = new StockImagesViewModelParameter(this);
                    // The stock picker receives this view model in its parameter and returns the
                    // chosen StockImage, which may be null.
                    var result = await NavigationService.Navigate<StockImagesViewModel, StockImagesViewModelParameter, StockImage>(param);

                    SelectStockImage(result);
                    return;
                }

                // Any choice that is not Cancel, the stock image option or the library selects the
                // camera.
                var source = choice == libraryAction ? MediaPickerSource.PhotoLibrary : MediaPickerSource.Camera;
                var file = await PickChannelIcon(source);

                if (file == null) return;

                // The removal callback sets IconAttachment back to null, so removing the
                // attachment clears the channel icon.
                IconAttachment = new MediaAttachmentViewModel(file, _ => IconAttachment = null);

                // The upload message carries the same attachment instance now held in
                // IconAttachment.
                var message = new UploadMediaAttachmentMessage(IconAttachment);
                await MessageBroker.PublishAsync(message);
            });
        }

        /// <summary>
        /// Closes this view model through the navigation service.
        /// </summary>
        protected virtual Task DismissViewCommand_Handler() => NavigationService.Close(this);


        #endregion


        #region Helpers


        private void SelectStockImage(StockImage stockImage)
        {
            // A null result leaves the current icon unchanged.
            if (stockImage == null) return;

            // Stock images are already hosted, so the attachment is marked Complete with the stock
            // image's source id, and no upload message is sent.
            IconAttachment = new MediaAttachment(MediaPickerMediaType.Image, new Uri(stockImage.IconUrl))
            {
                UploadState = MediaAttachmentUploadState.Complete,
                RemoteSourceId = stockImage.ImageSourceId
            };
        }

        /// <summary>
        /// Bridges work done on the main thread back to an awaitable Task. The TaskCompletionSource
        /// receives the first picked file, null when nothing was picked, or the request's
        /// exception.
        /// </summary>
        private Task<MediaPickerFile> PickChannelIcon(MediaPickerSource source)
        {
            var tcs = new TaskCompletionSource<MediaPickerFile>();
            InvokeOnMainThreadAsync(async () =>
            {
                var options = new MediaPickerOptions(source,
                                                     MediaPickerMediaType.Image)
                {
                    ClearIntermediateFiles = false,
                    AllowMultipleSelection = false
                };

                var message = new MediaPickerMessage(options);
                MediaPickerResult result;
                try
                {
                    result = await MessageBroker.SendRequest<MediaPickerMessage, MediaPickerResult>(message);
                }
                catch (Exception ex)
                {
                    tcs.TrySetException(ex);
                    return;
                }

                // Multiple selection is turned off, so only the first file is used; an empty
                // result yields null, which the caller treats as nothing picked.
                if (result.Files.Any())
                {
                    tcs.SetResult(result.Files[0]);
                    return;
                }

                tcs.SetResult(null);

            }, true);

            return tcs.Task;
        }


        #endregion
    }
}
