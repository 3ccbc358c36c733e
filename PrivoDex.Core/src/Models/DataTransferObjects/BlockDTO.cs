/*
 * One content block of a page: a type string, a position and one reference slot per block kind.
 */
using System;

namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class BlockDTO
    {
        public Guid Id { get; set; }
        public string Type { get; set; }
        public int OrderIndex { get; set; }
        /// <summary>
        /// The slots are independent nullable references; nothing here ties Type to which slot is
        /// set.
        /// </summary>
        public MediaBlockDTO MediaBlock { get; set; }
        public ImageBlockDTO ImageBlock { get; set; }
        public TextBlockDTO TextBlock { get; set; }
        public FileBlockDTO FileBlock { get; set; }
        public TitleBlockDTO TitleBlock { get; set; }
        public ButtonBlockDTO ButtonBlock { get; set; }
    }
}
