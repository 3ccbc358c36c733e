/*
 * Web service that adds an authenticate step returning success, and a sign-out call.
 */
using System.Threading.Tasks;

namespace PrivoDex.Core.ApiLib.Services
{
    public interface ISecureCoreWebService : ICoreWebService
    {
        Task<bool> Authenticate();

        void SignOut();
    }
}
