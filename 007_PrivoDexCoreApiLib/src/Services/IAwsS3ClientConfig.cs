/*
 * Amazon S3 bucket and region, plus the credentials of the temporary upload user.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public interface IAwsS3ClientConfig
    {
        string TempUploadUserId { get; }

        string TempUploadUserSecret { get; }

        string BucketName { get; }

        string Region { get; }
    }
}
