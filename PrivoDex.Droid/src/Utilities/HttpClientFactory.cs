/*
 * Builds an HttpClient on top of AndroidClientHandler, so requests go through the Android platform
 * network stack.
 */
using System.Net.Http;
using PrivoDex.Core.ApiLib.Services;
using Xamarin.Android.Net;

namespace PrivoDex.Droid.Utilities
{
    public class HttpClientFactory : IHttpClientFactory
    {
        public HttpClient CreateHttpClient()
        {
            HttpMessageHandler messageHandler = new AndroidClientHandler();
            return new HttpClient(messageHandler);
        }
    }
}
