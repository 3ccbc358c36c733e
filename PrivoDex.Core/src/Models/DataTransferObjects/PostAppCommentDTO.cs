/*
 * Body for posting a comment: text, target comment id, and ids of attached media and image
 * sources.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class PostAppCommentDTO
    {
        [JsonProperty("commentText")]
        public string CommentText { get; set; }

        [JsonProperty("targetCommentId")]
        public Guid TargetCommentId { get; set; }

        /// <summary>
        /// Serialized as mediaBlockSourceIds and imageSourceIds, whatever the property names say.
        /// </summary>
        [JsonProperty("mediaBlockSourceIds")]
        public IList<Guid> MediaBlockSrouceIds { get; set; }

        [JsonProperty("imageSourceIds")]
        public IList<Guid> ImageSrouceIds { get; set; }
    }
}
