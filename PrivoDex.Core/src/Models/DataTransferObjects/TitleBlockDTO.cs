/*
 * A title block: title text and its alignment as text.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class TitleBlockDTO
    {
        public string Title { get; set; }
        public string TitleAlignment { get; set; }
    }
}
