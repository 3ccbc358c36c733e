/*
 * Reads a file as bytes or as a stream, deletes files, and maps a path to its native platform
 * form.
 */
using System.IO;

namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public interface IFileLoader
    {
        byte[] LoadBytes(string filePath);

        Stream GetStream(string filePath);

        void DeleteFile(string filePath);

        string ResolveNativePath(string filePath);
    }
}
