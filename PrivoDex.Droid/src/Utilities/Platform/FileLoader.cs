/*
 * Gives file access through plain System.IO calls on the given path and turns bare paths into file
 * URIs.
 */
using System;
using System.IO;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Provider;
using PrivoDex.Core.ApiLib.Utilities.Platform;

namespace PrivoDex.Droid.Utilities.Platform
{
    public class FileLoader : IFileLoader
    {
        #region IFileLoader

        public byte[] LoadBytes(string filePath)
        {
            return File.ReadAllBytes(filePath);
        }

        public void DeleteFile(string filePath)
        {
            File.Delete(filePath);
        }

        public Stream GetStream(string filePath)
        {
            // Opens the file read-only and lets other readers share it, so the same file can be
            // streamed more than once at a time. The caller owns the stream and must dispose it.
            return new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.Read);
        }

        public string ResolveNativePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return null;
            }

            if (filePath.StartsWith(Uri.UriSchemeFile, StringComparison.OrdinalIgnoreCase))
            {
                return filePath;
            }

            var path = Uri.UriSchemeFile + "://" + filePath;
            return path;
        }

        #endregion
    }
}
