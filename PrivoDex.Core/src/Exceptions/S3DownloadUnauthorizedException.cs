using System;

namespace PrivoDex.Core.Exceptions
{
    // The storage service refused a download for want of valid credentials.
    public class S3DownloadUnauthorizedException : Exception
    {
        public S3DownloadUnauthorizedException(string message) : base(message)
        {
        }
    }
}
