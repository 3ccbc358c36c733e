/*
 * Opens sharing for plain text, or for a link described by its title, URL and image.
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public interface ISharingService
    {
        Task ShareMessage(string title, string message);

        Task ShareLink(string title, ILinkShareMetadata metadata);
    }
}
