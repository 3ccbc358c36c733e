/*
 * Carries the message for a failed media pick; it cannot change after construction.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public class MediaPickerError
    {
        public MediaPickerError(string errorMessage) =>
            ErrorMessage = errorMessage;

        public string ErrorMessage { get; }
    }
}
