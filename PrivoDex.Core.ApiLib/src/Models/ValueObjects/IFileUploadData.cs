/*
 * Result of a file upload: the temporary and original names, the extension, and a JSON form of the
 * data.
 */
namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public interface IFileUploadData
    {
        string FileTempName { get; }

        string FileOriginalName { get; }

		string FileExtension { get; }

        string ToJsonString();
    }
}
