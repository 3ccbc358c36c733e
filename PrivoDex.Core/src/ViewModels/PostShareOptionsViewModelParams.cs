using System;
using System.Net.Http;
using PrivoDex.Core.Models;
using PrivoDex.Core.Models.ValueObjects;
using Newtonsoft.Json;

namespace PrivoDex.Core.ViewModels
{
    public class PostShareOptionsViewModelParams
    {
        public PostShareOptionsViewModelParams(Channel channel, ISimplePostModel postDataModel,
            Action<bool> callbackAction)
        {
            SelectedChannel = channel;
            PostDataModel = postDataModel;
            CallbackAction = callbackAction;
        }

        public Channel SelectedChannel { get; }
        public ISimplePostModel PostDataModel { get; }
        public Action<bool> CallbackAction { get; }
    }

    public class FacebookVideoUploadRequestBody
    {
        public FacebookVideoUploadRequestBody(string accessToken, string description, string fileUrl, string published)
        {
            AccessToken = accessToken;
            Description = description;
            FileUrl = fileUrl;
            Published = published;
        }

        /// <summary>
        /// (Required for Pages) This endpoint supports the following access tokens:
        /// Page Public Content Access, page access token
        /// Page Public Metadata Access, page access token
        /// User Access Tokens, user access token
        /// </summary>
        [JsonProperty("access_token")]
        public string AccessToken { get; set; }

        /// <summary>
        /// The description of the video
        /// </summary>
        [JsonProperty("description")]
        public string Description { get; set; }

        /// <summary>
        /// The URL of the video to be published. If this is provided, the 'source' field should not be provided
        /// </summary>
        [JsonProperty("file_url")]
        public string FileUrl { get; set; }

        /// <summary>
        /// Whether the video is published
        /// </summary>
        [JsonProperty("published")]
        public string Published { get; set; }
    }
}
