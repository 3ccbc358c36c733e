/*
 * A contract for a download controller whose only operation is Resume.
 */
namespace PrivoDex.Core.Controllers
{
    public interface IAssetDownloadController
    {
        void Resume();
    }
}
