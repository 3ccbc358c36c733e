/*
 * Declares uploading a local file to an object key and downloading an object to a local path, each
 * reporting progress through an Action<int> percent callback, plus checking whether a key exists.
 * Each call takes an authentication session, and each is declared with and without a
 * CancellationToken.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Services
{
    public interface IAwsS3Client
    {
        Task Put(string objectKey, string sourceFilePath, IAwsAuthenticationSession authenticationSession, Action<int> percentProgressCallback);

        Task Put(string objectKey, string sourceFilePath, IAwsAuthenticationSession authenticationSession, Action<int> percentProgressCallback, CancellationToken cancelationToken);

        Task Get(string objectKey, string targetFilePath, IAwsAuthenticationSession authenticationSession, Action<int> percentProgressCallback);

        Task Get(string objectKey, string targetFilePath, IAwsAuthenticationSession authenticationSession, Action<int> percentProgressCallback, CancellationToken cancellationToken);

        Task<bool> CheckExists(string objectKey, IAwsAuthenticationSession authenticationSession, CancellationToken cancellationToken);

        Task<bool> CheckExists(string objectKey, IAwsAuthenticationSession authenticationSession);
    }
}
