using System;

namespace PrivoDex.Core.Exceptions
{
    // A photo or video could not be taken or picked; the message is shown to the user.
    public class MediaPickerException : Exception
    {
        public MediaPickerException(string message) : base(message)
        {
        }
    }
}
