using System;
using System.Globalization;

using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.Converters;

namespace PrivoDex.Core.Converters
{
    /// <summary>
    /// Shows an attachment's progress container while its upload is waiting, running or being
    /// processed, and hides it once the upload completed, failed or was cancelled.
    /// </summary>
    public class MediaAttachmentProgressContainerVisibilityValueConverter<T> : MvxValueConverter<MediaAttachmentUploadState, T>
    {
        private readonly T _visibleValue;
        private readonly T _hiddenValue;

        public MediaAttachmentProgressContainerVisibilityValueConverter(T visibleValue, T hiddenValue)
        {
            _visibleValue = visibleValue;
            _hiddenValue = hiddenValue;
        }

        protected override T Convert(MediaAttachmentUploadState value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == MediaAttachmentUploadState.NotStarted
                || value == MediaAttachmentUploadState.InProgress
                || value == MediaAttachmentUploadState.Processing ? _visibleValue : _hiddenValue;
        }
    }
}
