/*
 * Failed-request exception fixed to status 401 Unauthorized, so callers can catch sign-in failures
 * by type.
 */
using System.Net;

namespace PrivoDex.Core.ApiLib.Exceptions
{
    public class HttpUnauthorizedRequestException : HttpFailedRequestException
    {
        public HttpUnauthorizedRequestException() : base(HttpStatusCode.Unauthorized)
        {
        }
    }
}
