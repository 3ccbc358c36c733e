/*
 * Base for JSON web API clients built on WebApiService, turning raw responses into strings, typed
 * results or exceptions. Overloads without a token pass CancellationToken.None. String forms run
 * the WebApiService call through the subclass's ExecuteHttpRequestOperation and then
 * EnsureResponseStatusCodeSuccess. Typed forms reuse the string form and unwrap the Data of a
 * CoreWebServiceResponse envelope. Request headers come from the virtual SetRequestHeaders, wired
 * into WebApiService at construction, and WaitForServiceReady exposes that WebApiService's busy
 * state.
 */
using System;
using System.Net;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Exceptions;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Utilities;
using Newtonsoft.Json;

namespace PrivoDex.Core.ApiLib.Services
{
    public abstract class AbstractCoreWebService : ICoreWebService
    {
	    /// <summary>
	    /// A deferred request handed to ExecuteHttpRequestOperation; the subclass decides when it
	    /// is invoked, and the lambda captures the URL, body and token.
	    /// </summary>
	    protected delegate Task<WebApiServiceResponse> HttpRequestOperation();
	    
        public AbstractCoreWebService(object parent, ILogManager logManager, ITrackEventManager trackEventManager, IHttpClientFactory httpClientFactory, ICoreWebServiceConfiguration serviceConfiguration, TimeSpan requestTimeout = default(TimeSpan))
        {
            // Only the runtime type of parent is kept; a null parent throws NullReferenceException
            // here.
            ParentType = parent.GetType();
            Logger = logManager.GetLog();
            TrackEventManager = trackEventManager;
            ServiceConfiguration = serviceConfiguration;
            
            // The method group binds to the most-derived override of SetRequestHeaders, so a
            // subclass override applies even though it is assigned in the base constructor; it is
            // only invoked when a request runs, not here.
            WebApiService = new WebApiService(logManager, trackEventManager, httpClientFactory, requestTimeout)
            {
                SetRequestHeadersDelegate = SetRequestHeaders
            };
        }

        /// <summary>
        /// Gets the base URL of the REST API.
        /// </summary>
        public virtual string ApiBaseUrl
        {
            get { return ServiceConfiguration.ApiBaseUrl; }
        }

        public Task<string> Get(string url)
        {
            return Get(url, CancellationToken.None);
        }
		
        public async Task<string> Get(string url, CancellationToken cancellationToken)
        {
            // The operation name passed to the subclass is the verb plus the URL, e.g. GET
            // items/5.
            var response = await ExecuteHttpRequestOperation($"GET {url}", () => WebApiService.Get(url, cancellationToken));

            EnsureResponseStatusCodeSuccess(response);

            // Returning string.Empty instead of null spares callers a null check on a successful
            // response.
            return response.Content ?? string.Empty;
        }
		
        public Task<TResult> Get<TResult>(string url)
        {
            return Get<TResult>(url, CancellationToken.None);
        }

        public async Task<TResult> Get<TResult>(string url, CancellationToken cancellationToken)
        {
            var resultString = await Get(url, cancellationToken);

            // Expects a JSON object whose Data property holds the payload; Json.NET matches names
            // case-insensitively, so a body of {"data": 5} gives 5 for an int TResult. Any other
            // fields of the envelope are dropped.
            var result = JsonConvert.DeserializeObject<CoreWebServiceResponse<TResult>>(resultString);
            
            return result.Data;
        }
		
        public Task<string> Post(string url)
        {
            return Post(url, CancellationToken.None);
        }
		
        public async Task<string> Post(string url, CancellationToken cancellationToken)
        {
            var response = await ExecuteHttpRequestOperation($"POST {url}", () => WebApiService.Post(url, cancellationToken));

            EnsureResponseStatusCodeSuccess(response);

            return response.Content ?? string.Empty;
        }
		
        public Task<TResult> Post<TResult>(string url)
        {
            return Post<TResult>(url, CancellationToken.None);
        }

        public async Task<TResult> Post<TResult>(string url, CancellationToken cancellationToken)
        {
            var resultString = await Post(url, cancellationToken);

            var result = JsonConvert.DeserializeObject<CoreWebServiceResponse<TResult>>(resultString);
            
            return result.Data;
        }
		
        public Task<string> Post<TData>(string url, TData data)
        {
            return Post(url, data, CancellationToken.None);
        }
		
        public async Task<string> Post<TData>(string url, TData data, CancellationToken cancellationToken)
        {
            // WebApiService serializes the data as camel-cased JSON before it is sent.
            var response = await ExecuteHttpRequestOperation($"POST {url}", () => WebApiService.Post(url, data, cancellationToken));

            EnsureResponseStatusCodeSuccess(response);

            return response.Content ?? string.Empty;
        }
		
        public Task<TResult> Post<TData, TResult>(string url, TData data)
        {
            return Post<TData, TResult>(url, data, CancellationToken.None);
        }

        public async Task<TResult> Post<TData, TResult>(string url, TData data, CancellationToken cancellationToken)
        {
            var resultString = await Post(url, data, cancellationToken);

            var result = JsonConvert.DeserializeObject<CoreWebServiceResponse<TResult>>(resultString);
            
            return result.Data;
        }

        public Task<string> Delete(string url)
        {
            return Delete(url, CancellationToken.None);
        }
        
        public async Task<string> Delete(string url, CancellationToken cancellationToken)
        {
            var response = await ExecuteHttpRequestOperation($"DELETE {url}", () => WebApiService.Delete(url, cancellationToken));

            EnsureResponseStatusCodeSuccess(response);

            return response.Content ?? string.Empty;
        }

        public Task<TResult> Delete<TResult>(string url)
        {
            return Delete<TResult>(url, CancellationToken.None);
        }

        public async Task<TResult> Delete<TResult>(string url, CancellationToken cancellationToken)
        {
            var resultString = await Delete(url, cancellationToken);
            
            var result = JsonConvert.DeserializeObject<CoreWebServiceResponse<TResult>>(resultString);
            return result.Data;
        }
		
        public Task<string> Put<TData>(string url, TData data)
        {
            return Put(url, data, CancellationToken.None);
        }
		
        public async Task<string> Put<TData>(string url, TData data, CancellationToken cancellationToken)
        {
            var response = await ExecuteHttpRequestOperation($"PUT {url}", () => WebApiService.Put(url, data, cancellationToken));
            
            EnsureResponseStatusCodeSuccess(response);
            
            return response.Content ?? string.Empty;
        }
		
        public Task<TResult> Put<TData, TResult>(string url, TData data)
        {
            return Put<TData, TResult>(url, data, CancellationToken.None);
        }

        public async Task<TResult> Put<TData, TResult>(string url, TData data, CancellationToken cancellationToken)
        {
            var resultString = await Put(url, data, cancellationToken);

            var result = JsonConvert.DeserializeObject<CoreWebServiceResponse<TResult>>(resultString);

            return result.Data;
        }

        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <returns>The file info.</returns>
        public Task<IFileUploadData> UploadFile(string filePath)
        {
            return UploadFile(filePath, CancellationToken.None);
        }
		
        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <returns>The file info.</returns>
        public Task<IFileUploadData> UploadFile(string filePath, CancellationToken cancellationToken)
        {
            return UploadFile(filePath, null, cancellationToken);
        }
		
        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <returns>The file info.</returns>
        public Task<IFileUploadData> UploadFile(string filePath, Action<int> percentProgressCallback)
        {
            return UploadFile(filePath, percentProgressCallback, CancellationToken.None);
        }
		
        /// <summary>
        /// Uploads the file.
        /// </summary>
        /// <returns>The file info.</returns>
        public async Task<IFileUploadData> UploadFile(string filePath, Action<int> percentProgressCallback, CancellationToken cancellationToken)
        {
            // The upload key joins FileTempName and FileExtension directly with nothing between
            // them, so any separator must already be part of one of them.
            var fileData = new FileUploadData(filePath);
            var fullFileName = $"{fileData.FileTempName}{fileData.FileExtension}";

            // Named S3.PUT for the subclass, and it wraps the subclass's own upload routine
            // instead of a WebApiService verb.
            var response = await ExecuteHttpRequestOperation("S3.PUT", async () =>
            {
                return await ExecuteFileUploadOperation(fullFileName, filePath, percentProgressCallback, cancellationToken);
            });

            EnsureResponseStatusCodeSuccess(response);

            // The returned object is the locally built FileUploadData; nothing from the upload
            // response body is read into it.
            return fileData;
        }

        /// <summary>
        /// Waits for service ready.
        /// </summary>
        public Task<bool> WaitForServiceReady()
        {
            return WebApiService.WaitForServiceReady();
        }
		
        protected ICoreWebServiceConfiguration ServiceConfiguration { get; }
        
        protected WebApiService WebApiService { get; }
        
        protected Type ParentType { get; }
        
        protected ILogger Logger { get; }
        
        protected ITrackEventManager TrackEventManager { get; }

        /// <summary>
        /// Every request in this class passes through here with a name and a deferred call; an
        /// implementation has to invoke the delegate and return its response for the status check
        /// to see it.
        /// </summary>
        protected abstract Task<WebApiServiceResponse> ExecuteHttpRequestOperation(string operationName, HttpRequestOperation request);

        protected abstract Task<WebApiServiceResponse> ExecuteFileUploadOperation(string fileKey, string filePath, Action<int> percentProgressCallback, CancellationToken cancellationToken);

        /// <summary>
        /// Adds Accept: application/json; overrides should call base to keep it.
        /// </summary>
        protected virtual Task SetRequestHeaders(HttpRequestHeaders requestHeaders)
        {
            requestHeaders.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));

            return Task.CompletedTask;
        }

        /// <summary>
        /// Ensures the service response status code is the expected successful results.
        /// </summary>
        /// <exception cref="HttpFailedRequestException">Thrown if the status code is anything other than success.</exception>
        protected virtual void EnsureResponseStatusCodeSuccess(WebApiServiceResponse response)
        {
            // Any 2xx passes silently. Because WebApiService reports cancellations and timeouts as
            // 408 and other local failures as 400, those also end up here as
            // HttpFailedRequestException.
            if (response.IsSuccessStatusCode)
            {
                return;
            }

            // A 401 raises HttpUnauthorizedRequestException instead, which callers can catch apart
            // from other failures.
            if (response.StatusCode == HttpStatusCode.Unauthorized)
            {
                throw new HttpUnauthorizedRequestException();
            }

            throw new HttpFailedRequestException(response.StatusCode);
        }
    }
}
