using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.Messaging.Messages
{
    /// <summary>
    /// Attach media to a comment, channel or content.
    /// </summary>
    public class MediaPickerMessage
    {
        public MediaPickerMessage(MediaPickerOptions options)
        {
            Options = options;
        }

        public MediaPickerOptions Options { get; }
    }
}
