/*
 * Turns a picked media file into an attachment built from the file's type and URI, with a remove
 * command that hands this same instance to the owner's removal callback.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.Messaging.Messages;
using PrivoDex.Core.Models.ValueObjects;
using MvvmCross.Commands;
using System;

namespace PrivoDex.Core.ViewModels
{
    public class MediaAttachmentViewModel : MediaAttachment
    {
        public MediaAttachmentViewModel(MediaPickerFile file, Action<IMediaAttachment> removeAttachmentAction) : base(file.Type, file.Uri)
        {
            RemoveAttachmentCommand = new MvxCommand(() => removeAttachmentAction.Invoke(this));
        }

        public IMvxCommand RemoveAttachmentCommand { get; }
    }
}
