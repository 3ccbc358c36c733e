/*
 * Plain settable holder for the S3 bucket, region, service URL and the credentials of the
 * temporary upload user. Nothing here validates them.
 */
using PrivoDex.Core.ApiLib.Services;

namespace PrivoDex.Core.Models.ValueObjects
{
    internal class AwsS3Config : IAwsS3ClientConfig
    {
        public string TempUploadUserId { get; set; }
        public string TempUploadUserSecret { get; set; }
        public string BucketName { get; set; }
        public string Region { get; set; }
        public string ServiceUrl { get; set; }
    }
}
