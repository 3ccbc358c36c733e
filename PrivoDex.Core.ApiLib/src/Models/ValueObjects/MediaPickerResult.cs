/*
 * Result of a media pick: the options used, any picked files and an optional error. Three
 * constructors pass their values to the four-argument one, filling in null for the part they leave
 * out.
 */
using System.Collections.Generic;

namespace PrivoDex.Core.ApiLib.Models.ValueObjects
{
    public class MediaPickerResult
    {
        /// <summary>
        /// A single file is wrapped in a one-item list.
        /// </summary>
        public MediaPickerResult(MediaPickerOptions options, MediaPickerFile file)
            : this(options, new List<MediaPickerFile> { file }, null) { }

        public MediaPickerResult(MediaPickerOptions options, IList<MediaPickerFile> files)
            : this(options, files, null) { }

        public MediaPickerResult(MediaPickerOptions options, MediaPickerError error)
            : this(options, null, error) { }

        public List<MediaPickerFile> Files { get; } = new List<MediaPickerFile>();

        public MediaPickerResult(MediaPickerOptions options, IList<MediaPickerFile> files,
            MediaPickerError error)
        {
            // With null files, Files stays an empty list rather than null.
            if (files != null)
                Files.AddRange(files);

            Error = error;

            Options = options;
        }

        /// <summary>
        /// Failure depends only on Error, so a result made by the four-argument constructor can
        /// hold files and still count as failed.
        /// </summary>
        public bool HasFailed => Error != null;

        public MediaPickerError Error { get; }

        public MediaPickerOptions Options { get; }
    }
}
