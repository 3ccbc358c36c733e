/*
 * Uploads local image and video files and registers them, or fetches registered ones, through the
 * authenticated web service. Creating a source takes two steps: the file is uploaded first, and
 * the FileUploadData from that upload is then posted to the image-source or media-source endpoint,
 * whose reply is returned. Lookups build a URL from the source id and GET the DTO. Every public
 * method waits for the service outside its try and turns any later failure into null, so a caller
 * cannot tell a failed upload from a failed registration or lookup.
 */
using PrivoDex.Core.ApiLib.Models.ValueObjects;
using PrivoDex.Core.ApiLib.Services;
using PrivoDex.Core.Models.DataTransferObjects;
using PrivoDex.Core.Utilities;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Services
{
    public class MediaAttachmentService : IMediaAttachmentService
    {
        readonly ISecureCoreWebService _secureService;
        readonly CoreApiServiceUrlBuilder _secureServiceUrlbuilder;

        public MediaAttachmentService(ICoreWebServiceFactory coreWebServiceFactory)
        {
            _secureService = coreWebServiceFactory.CreateSecureService(this);
            _secureServiceUrlbuilder = new CoreApiServiceUrlBuilder(_secureService.ApiBaseUrl);
        }

        /// <summary>
        /// progressCallback is handed only to the file upload; the registering POST that follows
        /// reports no progress.
        /// </summary>
        public async Task<ImageSourceDTO> CreateImageSource(string imageAbsolutePath, Action<int> progressCallback, CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                var fileUploadData = await UploadMediaFile(imageAbsolutePath, progressCallback, cancellationToken);

                // Null here covers both an upload that threw and a response of another type, and
                // stops before the registering request is sent.
                if (fileUploadData == null)
                    return null;

                var url = _secureServiceUrlbuilder.Start()
                                                  .GetImageSources()
                                                  .ToString();

                // The upload data is the request body, and the new ImageSourceDTO is the reply.
                return await _secureService.Post<FileUploadData, ImageSourceDTO>(url, fileUploadData, cancellationToken);
            }
            catch
            {
                return null;
            }
        }

        public async Task<MediaBlockSourceDTO> CreateVideoSource(string videoAbsolutePath, Action<int> progressCallback, CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                var fileUploadData = await UploadMediaFile(videoAbsolutePath, progressCallback, cancellationToken);

                if (fileUploadData == null)
                    return null;

                var url = _secureServiceUrlbuilder.Start()
                                                  .GetMediaSources()
                                                  .ToString();

                // Same two-step flow as for images, but posted to the media-source endpoint and
                // returning a MediaBlockSourceDTO.
                return await _secureService.Post<FileUploadData, MediaBlockSourceDTO>(url, fileUploadData, cancellationToken);
            }
            catch
            {
                return null;
            }
        }

        public async Task<ImageSourceDTO> GetImageSource(Guid imageSourceId, CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                var url = _secureServiceUrlbuilder.Start()
                                                  .WithImageSource(imageSourceId)
                                                  .ToString();

                // Any failure, including cancellation, ends in the catch below and yields null.
                return await _secureService.Get<ImageSourceDTO>(url, cancellationToken);

            }
            catch
            {
                return null;
            }
        }

        public async Task<MediaBlockSourceDTO> GetVideoSource(Guid videoSourceId, CancellationToken cancellationToken)
        {
            await _secureService.WaitForServiceReady();

            try
            {
                var url = _secureServiceUrlbuilder.Start()
                                                  .WithMediaSource(videoSourceId)
                                                  .ToString();

                return await _secureService.Get<MediaBlockSourceDTO>(url, cancellationToken);
            }
            catch
            {
                return null;
            }
        }

        async Task<FileUploadData> UploadMediaFile(string mediaAbsolutePath, Action<int> progressCallback, CancellationToken cancellationToken)
        {
            try
            {
                // UploadFile is given only the path, the callback and the token; which endpoint
                // receives the file is left to the service.
                var response = await _secureService.UploadFile(mediaAbsolutePath, progressCallback, cancellationToken);
                // The as cast yields null when the response is not FileUploadData, so an
                // unexpected response type is treated like a failed upload.
                return response as FileUploadData;
            }
            catch
            {
                return null;
            }
        }
    }
}
