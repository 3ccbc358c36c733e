// Stand-in for FFImageLoading (platform-neutral part): TaskParameter, the fluent load description.
// A load fetches http(s) addresses with the service's HttpClient (with the requested retries) or reads
// local files, and reads the picture size from the header; nothing is decoded. Compiled and embedded
// resources complete with no bytes. Platform parts add Into/IntoAsync through Schedule/RunAsync.
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace FFImageLoading.Work
{
    public class TaskParameter
    {
        private readonly ImageService _service;
        private Action<ImageInformation, LoadingResult> _success;
        private Action<Exception> _error;
        private Action<IScheduledWork> _finish;

        public TaskParameter(ImageService service, ImageSource source, string path)
        {
            _service = service;
            Source = source;
            Path = path;
        }

        public ImageSource Source { get; }

        public string Path { get; }

        /// <summary>
        /// Kept but never read. This stub caches nothing and never reports MemoryCache or
        /// DiskCache, whereas FFImageLoading keeps loaded images in memory and disk caches.
        /// </summary>
        public TimeSpan? CacheDuration { get; set; }

        public int RetryCount { get; private set; }

        public int RetryDelayInMs { get; private set; }

        public int DownSampleWidth { get; private set; }

        public int DownSampleHeight { get; private set; }

        /// <summary>
        /// Only collected here. No transformation is ever run on the picture, unlike
        /// FFImageLoading, which applies each one to the decoded bitmap.
        /// </summary>
        public List<ITransformation> Transformations { get; } = new List<ITransformation>();

        public TaskParameter Retry(int retryCount = 0, int millisecondDelay = 0)
        {
            RetryCount = retryCount;
            RetryDelayInMs = millisecondDelay;
            return this;
        }

        public TaskParameter DownSample(int width = 0, int height = 0)
        {
            DownSampleWidth = width;
            DownSampleHeight = height;
            return this;
        }

        public TaskParameter Transform(IEnumerable<ITransformation> transformations)
        {
            Transformations.AddRange(transformations);
            return this;
        }

        public TaskParameter Success(Action action) => Success((information, result) => action());

        public TaskParameter Success(Action<ImageInformation, LoadingResult> action)
        {
            _success = action;
            return this;
        }

        public TaskParameter Error(Action<Exception> action)
        {
            _error = action;
            return this;
        }

        public TaskParameter Finish(Action<IScheduledWork> action)
        {
            _finish = action;
            return this;
        }

        /// <summary>Loads the image; Success or Error run, then Finish. Never throws.</summary>
        public Task PreloadAsync() => RunAsync(null, new ScheduledWork(), false);

        /// <summary>Starts a load in the background; apply (may be null) receives the loaded image before Success runs.</summary>
        public IScheduledWork Schedule(Action<LoadedImage> apply)
        {
            var work = new ScheduledWork();
            work.Task = Task.Run(() => RunAsync(apply, work, false));
            return work;
        }

        /// <summary>Loads, hands the result to apply (may be null), then runs Success, or Error on failure
        /// (rethrown when rethrow is set); Finish always runs. A cancelled work runs neither.</summary>
        public async Task RunAsync(Action<LoadedImage> apply, ScheduledWork work, bool rethrow)
        {
            try
            {
                var image = await LoadAsync(work.Token).ConfigureAwait(false);
                if (work.IsCancelled) return;
                apply?.Invoke(image);
                RaiseSuccess(image.Information, image.Result);
            }
            catch (Exception e) when (!work.IsCancelled)
            {
                RaiseError(e);
                if (rethrow) throw;
            }
            catch (Exception)
            {
                // Cancelled: neither Success nor Error.
            }
            finally
            {
                RaiseFinish(work);
            }
        }

        /// <summary>Loads the image bytes and reads the size; throws on failure.</summary>
        public async Task<LoadedImage> LoadAsync(CancellationToken token = default)
        {
            byte[] data = null;
            LoadingResult result;
            switch (Source)
            {
                case ImageSource.Url when Uri.TryCreate(Path, UriKind.Absolute, out var uri) && (uri.Scheme == "http" || uri.Scheme == "https"):
                    data = await DownloadAsync(uri, token).ConfigureAwait(false);
                    result = LoadingResult.Internet;
                    break;
                case ImageSource.Url:
                    throw new ArgumentException($"Not an http(s) address: {Path}");
                case ImageSource.Filepath:
                    data = await File.ReadAllBytesAsync(Path, token).ConfigureAwait(false);
                    result = LoadingResult.Disk;
                    break;
                case ImageSource.EmbeddedResource:
                    result = LoadingResult.EmbeddedResource;
                    break;
                default:
                    result = LoadingResult.CompiledResource;
                    break;
            }

            var information = new ImageInformation { Path = Path, Source = Source };
            if (data != null)
            {
                var size = ImageHeader.ReadSize(data) ?? throw new InvalidDataException($"Not a known image format: {Path}");
                information.OriginalWidth = information.CurrentWidth = size.Width;
                information.OriginalHeight = information.CurrentHeight = size.Height;
                ApplyDownSample(information);
            }

            return new LoadedImage { Information = information, Result = result, Data = data };
        }

        public void RaiseSuccess(ImageInformation information, LoadingResult result) => _success?.Invoke(information, result);

        public void RaiseError(Exception exception) => _error?.Invoke(exception);

        public void RaiseFinish(IScheduledWork work) => _finish?.Invoke(work);

        private async Task<byte[]> DownloadAsync(Uri uri, CancellationToken token)
        {
            for (var attempt = 0; ; attempt++)
            {
                try
                {
                    using (var response = await _service.HttpClient.GetAsync(uri, token).ConfigureAwait(false))
                    {
                        response.EnsureSuccessStatusCode();
                        return await response.Content.ReadAsByteArrayAsync(token).ConfigureAwait(false);
                    }
                }
                catch (Exception e) when (attempt < RetryCount && !(e is OperationCanceledException && token.IsCancellationRequested))
                {
                    await Task.Delay(Math.Max(0, RetryDelayInMs), token).ConfigureAwait(false);
                }
            }
        }

        /// <summary>
        /// Only the reported CurrentWidth and CurrentHeight change; FFImageLoading decodes the
        /// picture itself at the reduced size. Example: 4000×3000 with DownSample(1000) gives scale
        /// 0.25 and 1000×750.
        /// </summary>
        private void ApplyDownSample(ImageInformation information)
        {
            double scale = 1;
            if (DownSampleWidth > 0 && information.OriginalWidth > DownSampleWidth)
                scale = Math.Min(scale, (double)DownSampleWidth / information.OriginalWidth);
            if (DownSampleHeight > 0 && information.OriginalHeight > DownSampleHeight)
                scale = Math.Min(scale, (double)DownSampleHeight / information.OriginalHeight);
            information.CurrentWidth = (int)Math.Round(information.OriginalWidth * scale);
            information.CurrentHeight = (int)Math.Round(information.OriginalHeight * scale);
        }
    }
}
