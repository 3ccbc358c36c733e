/*
 * Contract for calling the app's web API. GET, POST, DELETE and PUT each come in a raw-string form
 * and a typed-result form, with or without a cancellation token, and file uploads can also report
 * percent progress. ApiBaseUrl exposes the service's base URL, and WaitForServiceReady lets a
 * caller wait until the service reports it is ready. In the generic overloads, TData is the
 * request body and TResult is the type the response is read into.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.ApiLib.Models.ValueObjects;

namespace PrivoDex.Core.ApiLib.Services
{
    public interface ICoreWebService
    {
        string ApiBaseUrl { get; }

        Task<bool> WaitForServiceReady();

        Task<string> Get(string url);

        Task<string> Get(string url, CancellationToken cancellationToken);

        Task<TResult> Get<TResult>(string url);

        Task<TResult> Get<TResult>(string url, CancellationToken cancellationToken);

        Task<string> Post(string url);

        Task<string> Post(string url, CancellationToken cancellationToken);

        Task<TResult> Post<TResult>(string url);

        Task<TResult> Post<TResult>(string url, CancellationToken cancellationToken);

        /// <summary>
        /// With a single generic argument, passing data makes it the body type and returns the raw
        /// string, while Post&lt;TResult&gt;(url) sends no data and returns a typed result.
        /// </summary>
        Task<string> Post<TData>(string url, TData data);

        Task<string> Post<TData>(string url, TData data, CancellationToken cancellationToken);

        Task<TResult> Post<TData, TResult>(string url, TData data);

        Task<TResult> Post<TData, TResult>(string url, TData data, CancellationToken cancellationToken);

        Task<string> Delete(string url);

        Task<string> Delete(string url, CancellationToken cancellationToken);

        Task<TResult> Delete<TResult>(string url);

        Task<TResult> Delete<TResult>(string url, CancellationToken cancellationToken);

        Task<string> Put<TData>(string url, TData data);

        Task<string> Put<TData>(string url, TData data, CancellationToken cancellationToken);

        Task<TResult> Put<TData, TResult>(string url, TData data);

        Task<TResult> Put<TData, TResult>(string url, TData data, CancellationToken cancellationToken);

        Task<IFileUploadData> UploadFile(string filePath);

        Task<IFileUploadData> UploadFile(string filePath, CancellationToken cancellationToken);

        /// <summary>
        /// The callback receives whole percent values as an int.
        /// </summary>
        Task<IFileUploadData> UploadFile(string filePath, Action<int> percentProgressCallback);

        Task<IFileUploadData> UploadFile(string filePath, Action<int> percentProgressCallback,
          CancellationToken cancellationToken);
    }
}
