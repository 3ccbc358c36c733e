using System;

namespace PrivoDex.Core.Exceptions
{
    // A request that got no answer in time.
    public class RequestTimeoutException : Exception
    {
        public RequestTimeoutException(string message) : base(message)
        {
        }
    }
}
