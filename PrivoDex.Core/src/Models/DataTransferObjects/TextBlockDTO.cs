/*
 * A text block holding only its text.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class TextBlockDTO
    {
        public string Text { get; set; }
    }
}
