/*
 * A dialog that can be shown and cancelled, both asynchronously.
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Utilities.Platform
{
    public interface IDialog
    {
        Task Display();

        Task Cancel();
    }
}
