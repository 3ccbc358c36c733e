// Stand-in for FFImageLoading (platform-neutral part): ImageService and its Configuration.
using System;
using System.Net.Http;
using FFImageLoading.Config;
using FFImageLoading.Work;

namespace FFImageLoading
{
    public class ImageService
    {
        private static readonly Lazy<ImageService> LazyInstance = new Lazy<ImageService>(() => new ImageService());
        private static readonly HttpClient DefaultHttpClient = new HttpClient();

        public static ImageService Instance => LazyInstance.Value;

        public Configuration Config { get; private set; } = new Configuration();

        /// <summary>Client used for http(s) images: Config.HttpClient when given.</summary>
        public HttpClient HttpClient => Config.HttpClient ?? DefaultHttpClient;

        public void Initialize(Configuration configuration)
        {
            Config = configuration ?? throw new ArgumentNullException(nameof(configuration));
        }

        public TaskParameter LoadUrl(string url, TimeSpan? cacheDuration = null) =>
            new TaskParameter(this, ImageSource.Url, url) { CacheDuration = cacheDuration };

        public TaskParameter LoadFile(string filepath) => new TaskParameter(this, ImageSource.Filepath, filepath);

        public TaskParameter LoadCompiledResource(string resourceName) =>
            new TaskParameter(this, ImageSource.CompiledResource, resourceName);

        public TaskParameter LoadEmbeddedResource(string resourceUri) =>
            new TaskParameter(this, ImageSource.EmbeddedResource, resourceUri);
    }
}

namespace FFImageLoading.Config
{
    /// <summary>
    /// This stub's Configuration carries only HttpClient, unlike FFImageLoading's, which also holds
    /// memory and disk cache, download and logging settings.
    /// </summary>
    public class Configuration
    {
        public HttpClient HttpClient { get; set; }
    }
}
