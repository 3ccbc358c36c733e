/*
 * Exception that carries the HTTP status code of a failed request, so handlers can branch on it.
 */
using System;
using System.Net;

namespace PrivoDex.Core.ApiLib.Exceptions
{
    public class HttpFailedRequestException : Exception
    {
        public HttpFailedRequestException(HttpStatusCode statusCode)
        {
            StatusCode = statusCode;
        }

        public HttpStatusCode StatusCode { get; }
    }
}
