using System;

namespace PrivoDex.Core.Exceptions
{
    // The storage service refused an upload for want of valid credentials.
    public class S3UploadUnauthorizedException : Exception
    {
        public S3UploadUnauthorizedException(string message) : base(message)
        {
        }
    }
}
