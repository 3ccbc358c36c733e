/*
 * One file in a file block: id, title, extension, integer size and URL.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class FileBlockSourceDTO
    {
        public Guid Id { get; set; }
        public string Title { get; set; }
        public string Extension { get; set; }
        public int Size { get; set; }
        public string Url { get; set; }
    }
}
