/*
 * Single entry point to platform features: device and OS info, file, dialog, media, download and
 * sharing helpers, timers, native HTTP clients, app settings, links, MIME types and remote fonts.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public interface IPlatformServices
    {
        string LinkSchemeOverride { get; set; }

        string DeviceVersion { get; }

        string OperatingSystemVersion { get; }

        bool IsSimulator { get; }

        IFileLoader FileLoader { get; }

        IDialogProvider DialogProvider { get; }

        IMediaPicker MediaPicker { get; }

		IAssetDownloader AssetDownloader { get; }

        ISharingService SharingService { get; }

        void StartTimer(TimeSpan interval, Func<bool> callback);

        HttpClient CreateNativeHttpClient();

        void OpenSettings();

        Task OpenLink(string url, BrowserOptions options);

        string GetMimeType(string path);

        /// <summary>
        /// Reports through a bool whether the font at fontUri was added in the given style; the
        /// token can cancel the operation.
        /// </summary>
        Task<bool> AddRemoteFont(System.Uri fontUri, string typefaceStyle, CancellationToken cancellationToken);
    }
}
