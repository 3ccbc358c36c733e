/*
 * A contract for starting a document preview by title and path, with a busy flag.
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.Controllers
{
    public interface IDocumentPreviewController
    {
        bool IsBusy { get; }

        Task<bool> StartDocumentPreview(string title, string path);
    }
}
