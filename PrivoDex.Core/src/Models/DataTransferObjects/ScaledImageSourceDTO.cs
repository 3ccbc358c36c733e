/*
 * One scaled image variant; ImageSourceDTO matches size against thumbnail and full.
 */
namespace PrivoDex.Core.Models.DataTransferObjects
{
    public class ScaledImageSourceDTO
    {
        public string Id { get; set; }
        public string size { get; set; }
        public int Scale { get; set; }
        public string Url { get; set; }
    }
}
