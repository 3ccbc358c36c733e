/*
 * Module contract with one setup call and an asynchronous authentication step.
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Framework
{
    public interface IChildModule
    {
        void Initialize();

        Task Authenticate();
    }
}
