/*
 * Sends HTTP requests with HttpClient and reports each one as a WebApiServiceResponse rather than
 * throwing. Every verb overload funnels into ExecuteRequest, which marks the inherited busy state
 * while the call runs, applies the caller-supplied header delegate, sends the request and reads
 * the body only on success. Cancellation maps to 408 and any other exception to 400, and the
 * service is marked ready again whatever the outcome.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.ApiLib.Utilities;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace PrivoDex.Core.ApiLib
{
    public class WebApiService: AbstractBusyService
    {
        protected enum WebServiceRequestMethod
        {
            Get,
            Post,
            Put,
            Delete,
        }
        
        public delegate Task SetRequestHeaders(System.Net.Http.Headers.HttpRequestHeaders httpRequestHeaders);

        public WebApiService(ILogManager logManager, ITrackEventManager trackEventManager, IHttpClientFactory httpClientFactory, TimeSpan requestTimeout = default(TimeSpan))
        {
            Logger = logManager.GetLog();
            TrackEventManager = trackEventManager;
            HttpClientFactory = httpClientFactory;
            // A zero timeout means 10 seconds; any other value is kept as given.
            RequestTimeout = requestTimeout == default(TimeSpan) ? TimeSpan.FromSeconds(10) : requestTimeout;
        }

        /// <summary>
        /// Invoked once per request on the client's default headers; AbstractCoreWebService assigns
        /// its SetRequestHeaders here.
        /// </summary>
        public SetRequestHeaders SetRequestHeadersDelegate { get; set; }

        public virtual Task<WebApiServiceResponse> Get(string path, CancellationToken cancellationToken)
        {
            return ExecuteRequest(WebServiceRequestMethod.Get, path, cancellationToken);
        }
		
        public virtual Task<WebApiServiceResponse> Get(string path)
        {
            return Get(path, CancellationToken.None);
        }
		
        public virtual Task<WebApiServiceResponse> Post<TData>(string path, TData data, CancellationToken cancellationToken)
        {
            // The body is UTF-8 JSON with content type application/json and camel-case property
            // names.
            var content = new StringContent(JsonConvert.SerializeObject(data, JsonSerializerSettings), Encoding.UTF8, "application/json");

            return ExecuteRequest(WebServiceRequestMethod.Post, path, content, cancellationToken);
        }
		
        public virtual Task<WebApiServiceResponse> Post<TData>(string path, TData data)
        {
            return Post(path, data, CancellationToken.None);
        }
		
        public virtual Task<WebApiServiceResponse> Post(string path, CancellationToken cancellationToken)
        {
            // This overload sends no body; the content passed on is null.
            return ExecuteRequest(WebServiceRequestMethod.Post, path, cancellationToken);
        }
		
        public virtual Task<WebApiServiceResponse> Post(string path)
        {
            return Post(path, CancellationToken.None);
        }
		
        public virtual Task<WebApiServiceResponse> Delete(string path)
        {
            return Delete(path, CancellationToken.None);
        }
		
        public virtual Task<WebApiServiceResponse> Delete(string path, CancellationToken cancellationToken)
        {
            return ExecuteRequest(WebServiceRequestMethod.Delete, path, cancellationToken);
        }
		
        public virtual Task<WebApiServiceResponse> Put<TData>(string path, TData data, CancellationToken cancellationToken)
        {
            var content = new StringContent(JsonConvert.SerializeObject(data, JsonSerializerSettings), Encoding.UTF8, "application/json");

            return ExecuteRequest(WebServiceRequestMethod.Put, path, content, cancellationToken);
        }
		
        public virtual Task<WebApiServiceResponse> Put<TData>(string path, TData data)
        {
            return Put(path, data, CancellationToken.None);
        }
		
        public virtual Task<WebApiServiceResponse> Put(string path, CancellationToken cancellationToken)
        {
            return ExecuteRequest(WebServiceRequestMethod.Put, path, cancellationToken);
        }
		
        public virtual Task<WebApiServiceResponse> Put(string path)
        {
            return Put(path, CancellationToken.None);
        }
		
        protected TimeSpan RequestTimeout { get; }
        
        protected ILogger Logger { get; }
        
        protected ITrackEventManager TrackEventManager { get; }

        protected IHttpClientFactory HttpClientFactory { get; }

        /// <summary>
        /// Builds a new settings instance on every read; camel case turns a property ItemCount into
        /// itemCount, and Indented pretty-prints the body.
        /// </summary>
        protected virtual JsonSerializerSettings JsonSerializerSettings
        {
            get
            {
                return new JsonSerializerSettings
                {
                    ContractResolver = new DefaultContractResolver
                    {
                        NamingStrategy = new CamelCaseNamingStrategy()
                    },
                    Formatting = Formatting.Indented
                };
            }
        }

        protected virtual Task<WebApiServiceResponse> ExecuteRequest(WebServiceRequestMethod method, string path, CancellationToken cancellationToken)
        {
            return ExecuteRequest(method, path, null, cancellationToken);
        }
		
        /// <summary>
        /// Executes the call to the WEB API service.
        /// </summary>
        protected virtual async Task<WebApiServiceResponse> ExecuteRequest(WebServiceRequestMethod method, string path, HttpContent content, CancellationToken cancellationToken)
        {
            // Only a debug log and a tracking event; the request still goes ahead.
            if (ThreadHelper.IsOnMainThread)
            {
                Logger.Debug("*** WARNING *** WebApiService is calling a service from the main thread.");
                TrackEventManager.TrackDebugEvent("WebApiService is calling a service from the main thread");
            }

            // Busy is set just before the try, so the finally always pairs it with ServiceIsReady.
            ServiceIsBusy();

            try
            {
                using (var httpClient = HttpClientFactory.CreateHttpClient())
                {
                    // A negative timeout given to the constructor leaves the client's own timeout
                    // in place.
                    if (RequestTimeout.TotalMilliseconds > 0)
                    {
                        httpClient.Timeout = RequestTimeout;
                    }

                    if (SetRequestHeadersDelegate != null)
                    {
                        // Headers go on DefaultRequestHeaders of the client created above, which
                        // is disposed at the end, so they apply to this request only.
                        await SetRequestHeadersDelegate(httpClient.DefaultRequestHeaders);
                    }

                    HttpResponseMessage response;
                    
                    switch (method)
                    {
                        case WebServiceRequestMethod.Get:
                            response = await httpClient.GetAsync(path, cancellationToken);
                            break;
                        case WebServiceRequestMethod.Delete:
                            response = await httpClient.DeleteAsync(path, cancellationToken);
                            break;
                        case WebServiceRequestMethod.Post:
                            response = await httpClient.PostAsync(path, content, cancellationToken);
                            break;
                        case WebServiceRequestMethod.Put:
                            response = await httpClient.PutAsync(path, content, cancellationToken);
                            break;
                        default:
                            // The public overloads never reach this; if it is reached, the catch
                            // below turns it into a 400 response.
                            throw new ArgumentOutOfRangeException(nameof(method)); 
                    }
                    
                    string resultData = null;
                    
                    // A non-2xx response keeps Content null even when the server sent a body.
                    if (response.IsSuccessStatusCode)
                    {
                        resultData = await response.Content.ReadAsStringAsync();
                    }
                    
                    var result = new WebApiServiceResponse(response.StatusCode, resultData);
                    
                    response.Dispose();
                    
                    return result;
                }
            }
            catch (OperationCanceledException)
            {
                // Covers both the caller's token and the HttpClient timeout, since HttpClient
                // signals its timeout with TaskCanceledException, a subclass of
                // OperationCanceledException.
                return new WebApiServiceResponse(HttpStatusCode.RequestTimeout);
            }
            catch (Exception e)
            {
                // Any other failure, such as a connection error, is only logged at debug level and
                // reported as 400.
                Logger.Debug($"{GetType()}: {e.Message}");
                return new WebApiServiceResponse(HttpStatusCode.BadRequest);
            }
            finally
            {
                // Marks the service ready after every request, success or not, which releases
                // WaitForServiceReady callers.
                ServiceIsReady();
            }
        }
    }
}
