// Stand-in for FFImageLoading (platform-neutral part): FFImageLoading.Work types (sources, results,
// scheduled work, transformations interface).
using System.Threading;
using System.Threading.Tasks;

namespace FFImageLoading.Work
{
    public enum ImageSource
    {
        Filepath = 0,
        Url = 1,
        CompiledResource = 2,
        ApplicationBundle = 3,
        EmbeddedResource = 4,
        Stream = 5,
    }

    public enum LoadingResult
    {
        MemoryCache = 0,
        DiskCache = 1,
        Internet = 2,
        Disk = 3,
        CompiledResource = 4,
        ApplicationBundle = 5,
        EmbeddedResource = 6,
        Stream = 7,
    }

    public class ImageInformation
    {
        public string Path { get; set; }

        public ImageSource Source { get; set; }

        /// <summary>Size read from the image header (0 when the source has no bytes here, e.g. a compiled resource).</summary>
        public int OriginalWidth { get; set; }

        public int OriginalHeight { get; set; }

        /// <summary>Size after DownSample.</summary>
        public int CurrentWidth { get; set; }

        public int CurrentHeight { get; set; }
    }

    /// <summary>What a load produced: its information, where it came from and the raw bytes (null for
    /// sources only the platform can read). Platform parts decode Data themselves.</summary>
    public class LoadedImage
    {
        public ImageInformation Information { get; set; }

        public LoadingResult Result { get; set; }

        public byte[] Data { get; set; }
    }

    public interface IScheduledWork
    {
        bool IsCancelled { get; }

        void Cancel();
    }

    public interface ITransformation
    {
        string Key { get; }
    }

    /// <summary>A load running in the background.</summary>
    public class ScheduledWork : IScheduledWork
    {
        private readonly CancellationTokenSource _cancellation = new CancellationTokenSource();

        public CancellationToken Token => _cancellation.Token;

        public Task Task { get; internal set; }

        public bool IsCancelled => _cancellation.IsCancellationRequested;

        public void Cancel() => _cancellation.Cancel();
    }
}
