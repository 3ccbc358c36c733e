/*
 * A button block's label and the URL for its action.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class ButtonBlockDTO
    {
        public string Title { get; set; }
        public string ActionUrl { get; set; }
    }
}
