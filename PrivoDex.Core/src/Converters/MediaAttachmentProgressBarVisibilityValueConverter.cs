using System;
using System.Globalization;

using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.Converters;

namespace PrivoDex.Core.Converters
{
    /// <summary>
    /// Shows the determinate progress bar only while the upload is running, when its progress is
    /// known.
    /// </summary>
    public class MediaAttachmentProgressBarVisibilityValueConverter<T> : MvxValueConverter<MediaAttachmentUploadState, T>
    {
        private readonly T _visibleValue;
        private readonly T _hiddenValue;

        public MediaAttachmentProgressBarVisibilityValueConverter(T visibleValue, T hiddenValue)
        {
            _visibleValue = visibleValue;
            _hiddenValue = hiddenValue;
        }

        protected override T Convert(MediaAttachmentUploadState value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == MediaAttachmentUploadState.InProgress ? _visibleValue : _hiddenValue;
        }
    }
}
