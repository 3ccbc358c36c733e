/*
 * Describes a file for upload: a freshly generated temp name plus the source file's name and
 * extension, serialisable through the JSON attributes or ToJsonString.
 */
using System;
using System.IO;
using Newtonsoft.Json;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public class FileUploadData : IFileUploadData
    {
        [JsonProperty("fileTempName")]
        public string FileTempName { get; set; }

        [JsonProperty("fileOriginalName")]
        public string FileOriginalName { get; set; }

        [JsonProperty("fileExtension")]
        public string FileExtension { get; set; }


        public FileUploadData(string filePath)
        {
            // Each construction gets a new GUID, so two uploads of the same file get different
            // temp names.
            this.FileTempName = Guid.NewGuid().ToString();
            this.FileOriginalName = Path.GetFileNameWithoutExtension(filePath);
            // For "/tmp/photo.jpg" this gives "photo" and ".jpg"; the extension keeps its dot.
            this.FileExtension = Path.GetExtension(filePath);
        }

        public string ToJsonString()
        {
            // The hand-built keys match the JsonProperty names, so both outputs share one shape.
            var resultString = "{\"fileTempName\": \"" + FileTempName + "\"," +
                               "\"fileOriginalName\": \"" + FileOriginalName + "\"," +
                               "\"fileExtension\": \"" + FileExtension + "\"}";

            return resultString;
        }
    }
}
