/*
 * A file block's list of file sources.
 */
using System.Collections.Generic;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class FileBlockDTO
    {
        public IList<FileBlockSourceDTO> FileBlockSources { get; set; }
    }
}
