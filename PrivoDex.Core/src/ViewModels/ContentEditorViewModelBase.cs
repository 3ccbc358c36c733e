/*
 * Base view model for a post editor that adds, replaces and removes the post model's content
 * blocks, leaving the actual posting to derived classes through PostContent. Media picks go out as
 * a MediaPickerMessage request over the message broker. Each picked file becomes a MediaAttachment
 * that is added to the model as a block and then published in an UploadMediaAttachmentMessage. The
 * add-media and remove handlers share _selectedMediaType to keep a post to photos or to a single
 * video. A generic subclass adds an MvvmCross Prepare step for a navigation parameter.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PrivoDex.Core.ApiLib.Controllers;
using PrivoDex.Core.ApiLib.Localization;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities.Platform;
using PrivoDex.Core.ApiLib.ViewModels;
using PrivoDex.Core.Commands;
using PrivoDex.Core.Messaging;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;

namespace PrivoDex.Core.ViewModels
{
  public abstract class ContentEditorViewModelBase : BaseNetworkStatusMonitoringViewModel, ISimplePostDataViewModel, IAdvancedPostToolkitViewModel
  {
    /// <summary>
    /// Holds the type of the last file added by AddMediaBlockCommand_Handler and is null until
    /// then. AddImageBlockCommand_Handler never sets it, and RemoveContentBlockCommand_Handler
    /// clears it once only text blocks remain.
    /// </summary>
    private MediaPickerMediaType? _selectedMediaType;

    protected abstract Task PostContent();

    public ContentEditorViewModelBase(INetworkStatusController networkStatusController, IMvxNavigationService navigationService, ISimplePostModel simplePostModel, IPlatformServices platformServices, IMessageBroker messageBroker) : base(networkStatusController)
    {
      NavigationService = navigationService;
      SimplePostModel = simplePostModel;
      PlatformServices = platformServices;
      MessageBroker = messageBroker;
      // Lets Title changes on the model re-raise PostContentCommand; see
      // OnSimplePostModelPropertyChanged.
      SimplePostModel.PropertyChanged += OnSimplePostModelPropertyChanged;
    }

    ~ContentEditorViewModelBase()
    {
      SimplePostModel.PropertyChanged -= OnSimplePostModelPropertyChanged;
    }

    public MvxObservableCollection<ChannelFeedItemContentBlock> ContentBlocks
    {
      // Reads through to the model on each access, so blocks added or removed by the model's
      // methods show up here.
      get { return SimplePostModel.ContentBlocks; }
    }

    public ICommand PostContentCommand
    {
      // Each read builds a new command object, so raising PropertyChanged for this property makes
      // bound views fetch a fresh one.
      get { return new OpenAccessAwareCommand(LocalizationResources.SignInToPostDialogMessage, PostContentCommand_Handler, null, () => true); }
    }

    public ICommand CloseViewCommand
    {
      get { return new MvxAsyncCommand(CloseViewCommand_Handler); }
    }

    public ICommand AddTextBlockCommand
    {
      get { return new MvxAsyncCommand(AddTextBlockCommand_Handler); }
    }

    public ICommand AddImageBlockCommand
    {
      get { return new MvxAsyncCommand(AddImageBlockCommand_Handler); }
    }

    public ICommand EditImageBlockCommand
    {
      get { return new MvxAsyncCommand<ChannelFeedItemContentBlock>(EditImageBlockCommand_Handler); }
    }

    public ICommand AddMediaBlockCommand
    {
      get { return new MvxAsyncCommand(AddMediaBlockCommand_Handler); }
    }

    // Only the advanced post model has button blocks.
    public ICommand AddButtonBlockCommand
    {
      get { return new MvxAsyncCommand(AddButtonBlockCommand_Handler, () => SimplePostModel is IAdvancedPostModel); }
    }

    public ICommand RemoveContentBlockCommand
    {
      get { return new MvxAsyncCommand<ChannelFeedItemContentBlock>(RemoveContentBlockCommand_Handler); }
    }

    protected IMvxNavigationService NavigationService { get; }
    protected ISimplePostModel SimplePostModel { get; }
    protected IPlatformServices PlatformServices { get; }
    protected IMessageBroker MessageBroker { get; }

    /// <summary>
    /// Checks every block that implements ISimplePostMediaBlock and ignores text blocks. If any
    /// attachment is in a state other than Complete, a dialog is shown first. For example, with two
    /// images where one is still uploading, the dialog appears before PostContent runs.
    /// </summary>
    protected virtual async void PostContentCommand_Handler()
    {
      if (ContentBlocks.Where(contentBlock => contentBlock is ISimplePostMediaBlock).Cast<ISimplePostMediaBlock>().Select(mediaBlock => mediaBlock.MediaAttachment).ToList().Any(a => a.UploadState != MediaAttachmentUploadState.Complete))
      {
        // A false result returns without posting, and a true result falls through to PostContent.
        if (!await PlatformServices.DialogProvider.DisplayAlert(LocalizationResources.DialogTitleAttachmentsNotReadyText, null, null, LocalizationResources.DialogButtonOk))
        {
          return;
        }
      }

      await PostContent();
    }

    protected virtual Task<bool> CloseViewCommand_Handler()
    {
      return NavigationService.Close(this);
    }

    protected virtual Task AddTextBlockCommand_Handler()
    {
      SimplePostModel.AddTextBlock();
      return Task.CompletedTask;
    }

    protected virtual Task AddButtonBlockCommand_Handler()
    {
      (SimplePostModel as IAdvancedPostModel)?.AddButtonBlock();
      return Task.CompletedTask;
    }

    /// <summary>
    /// A null result (cancelled sheet) or an empty file list leaves the post unchanged. Null
    /// entries in Files are skipped.
    /// </summary>
    protected virtual async Task AddImageBlockCommand_Handler()
    {
      var mediaPickerResult = await SelectMediaAttachment(LocalizationResources.DialogTitleAddCommentAttachmentText, true, MediaPickerMediaType.Photo);
      if (mediaPickerResult == null || !mediaPickerResult.Files.Any())
      {
        return;
      }

      foreach (var mediaPickerFile in mediaPickerResult.Files.Where(f => f != null))
      {
        var mediaAttachment = new MediaAttachment(mediaPickerFile.Type, mediaPickerFile.Uri);
        var uploadMessage = new UploadMediaAttachmentMessage(mediaAttachment);

        // The block is added before its upload message is published, so the attachment is already
        // in the post when the upload begins. Files are handled one at a time, in pick order.
        SimplePostModel.AddImageBlock(mediaAttachment);
        await MessageBroker.PublishAsync(uploadMessage);
      }
    }

    /// <summary>
    /// Only a single photo is picked. The cast requires a SimplePostImageBlock, and any other block
    /// type makes it throw InvalidCastException.
    /// </summary>
    protected virtual async Task EditImageBlockCommand_Handler(ChannelFeedItemContentBlock contentBlock)
    {
      var mediaPickerResult = await SelectMediaAttachment(LocalizationResources.DialogTitleReplaceAttachmentText, false, MediaPickerMediaType.Photo);
      if (mediaPickerResult == null || !mediaPickerResult.Files.Any())
      {
        return;
      }

      // The block's existing attachment object is changed in place rather than replaced, so the
      // block keeps its attachment and only its source and upload are redone.
      var mediaAttachment = ((SimplePostImageBlock)contentBlock).MediaAttachment;
      mediaAttachment.LocalSourceUri = mediaPickerResult.Files[0].Uri;

      var uploadMessage = new UploadMediaAttachmentMessage(mediaAttachment);
      await MessageBroker.PublishAsync(uploadMessage);
    }

    protected virtual async Task AddMediaBlockCommand_Handler()
    {
      var mediaPickerResult = await SelectMediaAttachment(LocalizationResources.DialogTitleAddCommentAttachmentText, true, MediaPickerMediaType.Video, MediaPickerMediaType.Photo);
      if (mediaPickerResult == null)
      {
        return;
      }

      // A pick is refused if any file differs from _selectedMediaType once that is set, or if the
      // pick itself holds more than one distinct type. For example, with _selectedMediaType at
      // Photo, picking one video is refused. With it null, picking a photo and a video gives two
      // distinct types and is also refused.
      if (mediaPickerResult != null && mediaPickerResult.Files?.Count > 0 && ((_selectedMediaType != null && mediaPickerResult.Files.Any(f => f.Type != _selectedMediaType)) || mediaPickerResult.Files.Select(f => f.Type).Distinct().Count() > 1))
      {
        await PlatformServices.DialogProvider.DisplayAlert("Cannot mix photo / video", "Please choose just photos or videos", null, LocalizationResources.DialogButtonOk);
        return;
      }

      // Also refused: any picked file matching _selectedMediaType while a block of exactly
      // SimplePostMediaBlock exists (subclasses do not match), or more than one video in the pick.
      // For example, with one video block already present and _selectedMediaType at Video, adding
      // another video is refused.
      if ((ContentBlocks.Any(b => b.GetType() == typeof(SimplePostMediaBlock)) && mediaPickerResult != null && mediaPickerResult.Files.Any(f => f.Type == _selectedMediaType)) || mediaPickerResult.Files?.Count(f => f.Type == MediaPickerMediaType.Video) > 1)
      {
        await PlatformServices.DialogProvider.DisplayAlert("Cannot post multiple videos", "Please choose just a single video", null, LocalizationResources.DialogButtonOk);
        return;
      }

      foreach (var mediaPickerFile in mediaPickerResult?.Files)
      {
        var mediaAttachment = new MediaAttachment(mediaPickerFile.Type, mediaPickerFile.Uri);
        var uploadMessage = new UploadMediaAttachmentMessage(mediaAttachment);

        // The file's type chooses the kind of block and overwrites _selectedMediaType. A type
        // other than Photo or Video adds no block, but its upload message is still published.
        switch (mediaPickerFile.Type)
        {
          case MediaPickerMediaType.Photo:
            SimplePostModel.AddImageBlock(mediaAttachment);
            _selectedMediaType = MediaPickerMediaType.Photo;
            break;
          case MediaPickerMediaType.Video:
            SimplePostModel.AddMediaBlock(mediaAttachment);
            _selectedMediaType = MediaPickerMediaType.Video;
            break;
        }

        await MessageBroker.PublishAsync(uploadMessage);
      }
    }

    /// <summary>
    /// Returns null when the user cancels the sheet, and every caller treats null as nothing to do.
    /// Otherwise it awaits the broker's reply to a picker request limited to the given media types.
    /// </summary>
    protected virtual async Task<MediaPickerResult> SelectMediaAttachment(string title, bool allowMultipleSelection, params MediaPickerMediaType[] mediaTypes)
    {
      var cancelAction = LocalizationResources.DialogButtonCancel;
      var libraryAction = LocalizationResources.DialogButtonChooseFromLibraryText;
      var cameraAction = LocalizationResources.DialogButtonUseCameraText;

      var selectionAction = await PlatformServices.DialogProvider.DisplayActionSheet(title, cancelAction, null, libraryAction, cameraAction);
      // The answer is compared with the localized button text itself. Any answer other than cancel
      // or the library button opens the camera.
      if (selectionAction == cancelAction)
      {
        return null;
      }

      var request = new MediaPickerMessage(new MediaPickerOptions(selectionAction == libraryAction ? MediaPickerSource.Library : MediaPickerSource.Camera, mediaTypes)
      {
        ClearIntermediateFiles = true,
        AllowMultipleSelection = allowMultipleSelection
      });
      return await MessageBroker.SendRequest<MediaPickerMessage, MediaPickerResult>(request);
    }

    protected virtual Task RemoveContentBlockCommand_Handler(ChannelFeedItemContentBlock contentBlock)
    {
      SimplePostModel.RemoveBlock(contentBlock);
      // If only text blocks remain, the media type is cleared so the next pick may choose either
      // photos or video. For example, removing the last video block leaves text only and resets
      // the type to null.
      if (!ContentBlocks.Where(c => !(c is ChannelFeedItemTextBlock)).Any())
      {
        _selectedMediaType = null;
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Only Title changes are handled. Other property names are ignored.
    /// </summary>
    protected virtual void OnSimplePostModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName.Equals(nameof(ISimplePostModel.Title)))
      {
        RaisePropertyChanged(nameof(PostContentCommand));
        return;
      }
    }

    /// <summary>
    /// Returns true when the post has text or media. Otherwise it shows the "Empty Post" alert and
    /// returns false.
    /// </summary>
    protected async Task<bool> CheckPostHasContent()
    {
      // Title reads the first text block even once it is removed, so the text blocks still in the post are asked.
      if (SimplePostModel.ContentBlocks.OfType<ChannelFeedItemTextBlock>().Any(b => !string.IsNullOrEmpty(b.Text)))
      {
        return true;
      }

      // An image or media block counts even if its upload has not finished;
      // PostContentCommand_Handler checks upload state separately.
      if (SimplePostModel.ContentBlocks.Where(b => b is ChannelFeedItemImageBlock || b is ChannelFeedItemMediaBlock).Any())
      {
        return true;
      }

      await PlatformServices.DialogProvider.DisplayAlert("Empty Post", "Please add some text or image / video", null, LocalizationResources.DialogButtonOk);
      return false;
    }
  }

  /// <summary>
  /// Adds MvvmCross's Prepare(TParameter), which derived editors must implement to receive a
  /// navigation parameter.
  /// </summary>
  public abstract class ContentEditorViewModelBase<TParameter> : ContentEditorViewModelBase, IMvxViewModel<TParameter>
  {
    public ContentEditorViewModelBase(INetworkStatusController networkStatusController, IMvxNavigationService navigationService, ISimplePostModel simplePostModel, IPlatformServices platformServices, IMessageBroker messageBroker) : base(networkStatusController, navigationService, simplePostModel, platformServices, messageBroker)
    {
    }

    public abstract void Prepare(TParameter parameter);
  }
}
