/*
 * Declares turning a local image or video file into a remote source, reporting progress through an
 * int callback, and fetching an existing image or video source by its id. Images use
 * ImageSourceDTO and videos use MediaBlockSourceDTO.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using PrivoDex.Core.Models.DataTransferObjects;

namespace PrivoDex.Core.Services
{
    public interface IMediaAttachmentService
    {
        Task<ImageSourceDTO> CreateImageSource(string imageAbsolutePath, Action<int> progressCallback, CancellationToken cancellationToken);

        Task<MediaBlockSourceDTO> CreateVideoSource(string videoAbsolutePath, Action<int> progressCallback, CancellationToken cancellationToken);

        Task<ImageSourceDTO> GetImageSource(Guid imageSourceId, CancellationToken cancellationToken);

        Task<MediaBlockSourceDTO> GetVideoSource(Guid videoSourceId, CancellationToken cancellationToken);
    }
}
