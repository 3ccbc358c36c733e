using System;
using System.Globalization;

using PrivoDex.Core.Models.ValueObjects;

using MvvmCross.Converters;

namespace PrivoDex.Core.Converters
{
    /// <summary>
    /// Shows the spinner while no progress can be told: before the upload starts and while the
    /// server processes the uploaded source.
    /// </summary>
    public class MediaAttachmentSpinnerVisibilityValueConverter<T> : MvxValueConverter<MediaAttachmentUploadState, T>
    {
        private readonly T _visibleValue;
        private readonly T _hiddenValue;

        public MediaAttachmentSpinnerVisibilityValueConverter(T visibleValue, T hiddenValue)
        {
            _visibleValue = visibleValue;
            _hiddenValue = hiddenValue;
        }

        protected override T Convert(MediaAttachmentUploadState value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == MediaAttachmentUploadState.NotStarted
                || value == MediaAttachmentUploadState.Processing ? _visibleValue : _hiddenValue;
        }
    }
}
