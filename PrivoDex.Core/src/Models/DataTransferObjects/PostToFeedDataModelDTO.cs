/*
 * Wraps a feed post's data with optional file details; only Data is always set, and the three file
 * fields are read-only.
 */
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class PostToFeedDataModelDTO
    {
        [JsonProperty("fileTempName")]
        public string FileTempName { get; }

        [JsonProperty("fileOriginalName")]
        public string FileOriginalName { get; }

        [JsonProperty("fileExtension")]
        public string FileExtension { get; }

        [JsonProperty("data")]
        public PostToFeedDataDTO Data { get; }

        /// <summary>
        /// Builds the nested data from the title, text and given post type, next to the file names
        /// and extension.
        /// </summary>
        public PostToFeedDataModelDTO(string fileTempName, string fileOriginalName, string fileExtension, string postTitle, string postText, PostToFeedType postType)
        {
            FileTempName = fileTempName;
            FileOriginalName = fileOriginalName;
            FileExtension = fileExtension;
            Data = new PostToFeedDataDTO(postTitle, postText, postType);
        }

        /// <summary>
        /// Text-only post: the file fields stay null and PostType is Text.
        /// </summary>
        public PostToFeedDataModelDTO(string postTitle, string postText)
        {
            Data = new PostToFeedDataDTO(postTitle, postText, PostToFeedType.Text);
        }
    }
}
