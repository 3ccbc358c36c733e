/*
 * Produces a local file URI so a document can be previewed. A local file is copied, and any other
 * source is downloaded, into a dedicated temporary folder. That folder is deleted recursively
 * before each resolve and on Dispose, so it holds at most the most recently resolved document.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace PrivoDex.Core.Utilities
{
    public class PreviewDocumentResolver : IDisposable
    {
        private string _targetFolderPath;
        private string _targetFilePath;

        public PreviewDocumentResolver(string tempDocumentPath)
        {
            _targetFolderPath = tempDocumentPath;
        }

        public async Task<Uri> ResolveForPreview(string sourcePath, CancellationToken cancellationToken)
        {
            var sourcePathUri = new Uri(sourcePath);
            _targetFilePath = Path.Combine(_targetFolderPath, sourcePathUri.Segments.Last());

            // Clearing the folder removes the previous preview. It also ensures File.Copy, which
            // does not overwrite, never finds an existing file of the same name.
            DeleteResources();

            if (!Directory.Exists(_targetFolderPath))
            {
                Directory.CreateDirectory(_targetFolderPath);
            }

            // File URIs are copied directly. Everything else is fetched over the network.
            if (sourcePathUri.IsFile)
            {
                File.Copy(sourcePath, _targetFilePath);
            }
            else
            {
                await DownloadTask(sourcePath, cancellationToken);
            }

            return new Uri(_targetFilePath);
        }

        public void Dispose()
        {
            DeleteResources();
        }

        /// <summary>
        /// Deletes the whole folder and everything in it, not just the resolved file, so the folder
        /// given to the constructor must not hold anything else.
        /// </summary>
        private void DeleteResources()
        {
            if (!Directory.Exists(_targetFolderPath))
            {
                return;
            }

            Directory.Delete(_targetFolderPath, true);
        }

        /// <summary>
        /// Downloads the whole file into memory and only then writes it. If the download fails or
        /// is cancelled, no partial file is left behind.
        /// </summary>
        private async Task DownloadTask(string sourcePath, CancellationToken cancellationToken)
        {
            using (var fileManager = new WebClient())
            {
                // Cancelling the token calls CancelAsync on the WebClient, which ends the pending
                // download with an exception. The registration is disposed after the download, so
                // a later cancellation never touches the disposed client.
                using (cancellationToken.Register(() =>
                {
                    fileManager.CancelAsync();
                }))
                {
                    var fileData = await fileManager.DownloadDataTaskAsync(sourcePath);

                    File.WriteAllBytes(_targetFilePath, fileData);
                }
            }
        }
    }
}
