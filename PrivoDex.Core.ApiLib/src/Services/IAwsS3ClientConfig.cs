/*
 * Amazon S3 bucket and region, plus the credentials of the temporary upload user and, for an
 * S3-compatible service, its endpoint.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public interface IAwsS3ClientConfig
    {
        string TempUploadUserId { get; }

        string TempUploadUserSecret { get; }

        string BucketName { get; }

        string Region { get; }

        /// <summary>
        /// Endpoint of an S3-compatible service to use instead of Amazon's; null for Amazon S3.
        /// </summary>
        string ServiceUrl { get; }
    }
}
