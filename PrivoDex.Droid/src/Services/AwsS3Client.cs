/*
 * Uploads, downloads and checks objects in the configured S3 bucket through TransferUtility. Each
 * operation builds a new S3 client from the static config's key pair, aimed either at an Amazon
 * region or at a custom service URL, and wraps it in a TransferUtility. Upload and download pass
 * percent progress to an optional callback and detach that handler once the transfer task ends.
 * Overloads without a token pass CancellationToken.None.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Amazon;
using Amazon.CognitoIdentityProvider.Model;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;
using Amazon.S3.Transfer;
using PrivoDex.Core.ApiLib.Logging;
using PrivoDex.Core.Exceptions;
using PrivoDex.Core.Services;
using PrivoDex.Core.Utilities;
using MvvmCross;

namespace PrivoDex.Droid.Services
{
	public class AwsS3Client : IAwsS3Client
	{
		private static readonly ILogger Logger = Mvx.IoCProvider.Resolve<ILogManager>().GetLog();

		private readonly IAwsCognitoIdentityService _cognitoIdentityService;

		/// <summary>
		/// Comes from the static config, unlike the Cognito settings, and is read again on each
		/// access.
		/// </summary>
		private PrivoDex.Core.ApiLib.Services.IAwsS3ClientConfig Config => AppConfigManager.Current.StaticConfig.AwsS3;

		public AwsS3Client(IAwsCognitoIdentityService cognitoIdentityService)
		{
			_cognitoIdentityService = cognitoIdentityService;
		}

		public Task Put(string objectKey, string sourceFilePath, IAwsAuthenticationSession authenticationSession,
			Action<int> percentProgressCallback)
		{
			return Put(objectKey, sourceFilePath, authenticationSession, percentProgressCallback, CancellationToken.None);
		}

		public Task Put(string objectKey, string sourceFilePath, IAwsAuthenticationSession authenticationSession,
			Action<int> percentProgressCallback, CancellationToken cancelationToken)
		{
			// A null callback is allowed; progress events are then ignored.
			EventHandler<UploadProgressArgs> uploadProgressHandler =
				(s, e) => { percentProgressCallback?.Invoke(e.PercentDone); };

			var request = new TransferUtilityUploadRequest
			{
				FilePath = sourceFilePath,
				BucketName = Config.BucketName,
				Key = objectKey,
			};

			try
			{
				using (var client = GetTransferUtility(authenticationSession))
				{
					request.UploadProgressEvent += uploadProgressHandler;
					return client.UploadAsync(request, cancelationToken).ContinueWith(task =>
					{
						// Detaches the handler once the upload finishes, fails or is cancelled, so
						// the request no longer refers to the callback.
						request.UploadProgressEvent -= uploadProgressHandler;
						// Rethrows the upload's own exception, unwrapped rather than as an
						// AggregateException, so the returned task fails with it.
						task.GetAwaiter().GetResult();
					});
				}
			}
			catch (NotAuthorizedException e)
			{
				Logger.Debug(e.Message);
				// NotAuthorizedException is rethrown as the app's S3UploadUnauthorizedException
				// with the same message; other exceptions are logged and rethrown.
				throw new S3UploadUnauthorizedException(e.Message);
			}
			catch (Exception e)
			{
				Logger.Debug(e.Message);
				throw e;
			}
		}

		public Task Get(string objectKey, string targetFilePath, IAwsAuthenticationSession authenticationSession,
			Action<int> percentProgressCallback)
		{
			return Get(objectKey, targetFilePath, authenticationSession, percentProgressCallback, CancellationToken.None);
		}

		public Task Get(string objectKey, string targetFilePath, IAwsAuthenticationSession authenticationSession,
			Action<int> percentProgressCallback, CancellationToken cancellationToken)
		{
			EventHandler<WriteObjectProgressArgs> downloadProgressHandler =
				(s, e) => { percentProgressCallback?.Invoke(e.PercentDone); };

			var request = new TransferUtilityDownloadRequest
			{
				FilePath = targetFilePath,
				BucketName = Config.BucketName,
				Key = objectKey,
			};
			
			try
			{
				using (var client = GetTransferUtility(authenticationSession))
				{
					request.WriteObjectProgressEvent += downloadProgressHandler;
					return client.DownloadAsync(request, cancellationToken).ContinueWith(task =>
					{
						// Same cleanup as in Put, for the download progress handler.
						request.WriteObjectProgressEvent -= downloadProgressHandler;
						// Like Put, surfaces the download's own exception through the returned
						// task.
						task.GetAwaiter().GetResult();
					});
				}
			}
			catch (NotAuthorizedException e)
			{
				Logger.Debug(e.Message);
				// NotAuthorizedException becomes S3DownloadUnauthorizedException with the same
				// message.
				throw new S3DownloadUnauthorizedException(e.Message);
			}
			catch (Exception e)
			{
				Logger.Debug(e.Message);
				throw e;
			}
		}

		public async Task<bool> CheckExists(string objectKey, IAwsAuthenticationSession authenticationSession,
			CancellationToken cancellationToken)
		{
			var request = new GetObjectMetadataRequest
			{
				BucketName = Config.BucketName,
				Key = objectKey
			};

			try
			{
				using (var client = GetTransferUtility(authenticationSession))
				{
					// Requests only metadata, so no object body is downloaded to answer the check.
					await client.S3Client.GetObjectMetadataAsync(request, cancellationToken);
					return true;
				}
			}
			catch (AmazonS3Exception e)
			{
				// A 404 means the object is absent and gives false; any other S3 error, and any
				// non-S3 exception, propagates to the caller.
				if (e.StatusCode == System.Net.HttpStatusCode.NotFound)
				{
					return false;
				}

				throw e;
			}
		}

		public Task<bool> CheckExists(string objectKey, IAwsAuthenticationSession authenticationSession)
		{
			return CheckExists(objectKey, authenticationSession, CancellationToken.None);
		}

		/// <summary>
		/// Builds a new S3 client on each call from the fixed key pair in config; each caller
		/// disposes the returned TransferUtility through its using block.
		/// </summary>
		private TransferUtility GetTransferUtility(IAwsAuthenticationSession session)
		{
			// A configured service URL points the client at an S3-compatible endpoint, addressed
			// by path, instead of Amazon's regional one.
			var credentials = string.IsNullOrEmpty(Config.ServiceUrl)
				? new AmazonS3Client(Config.TempUploadUserId, Config.TempUploadUserSecret, RegionEndpoint.GetBySystemName(Config.Region))
				: new AmazonS3Client(Config.TempUploadUserId, Config.TempUploadUserSecret, new AmazonS3Config { ServiceURL = Config.ServiceUrl, ForcePathStyle = true, AuthenticationRegion = Config.Region });

			return new TransferUtility(credentials);
		}
	}
}
