/*
 * Immutable status and body of one WebApiService request; Content is null when the status was not
 * 2xx.
 */
using System.Net;

namespace PrivoDex.Core.ApiLib.Services
{
    public class WebApiServiceResponse
    {
        public WebApiServiceResponse(HttpStatusCode responseCode)
        {
            StatusCode = responseCode;
            Content = null;
        }
        
        public WebApiServiceResponse(HttpStatusCode responseCode, string content)
        {
            StatusCode = responseCode;
            Content = content;
        }

        public bool IsSuccessStatusCode
        {
            // Inclusive range: 204 succeeds, while 199 and 300 fail.
            get { return (int)StatusCode >= 200 && (int)StatusCode <= 299; }
        }
        
        public HttpStatusCode StatusCode { get; }
        
        public string Content { get; }
    }
}
