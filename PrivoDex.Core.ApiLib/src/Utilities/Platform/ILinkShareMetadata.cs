/*
 * Title, URL and image URL used when sharing a link.
 */
namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public interface ILinkShareMetadata
    {
        string Title { get; }

        string Url { get; }

        string ImageUrl { get; }
    }
}
