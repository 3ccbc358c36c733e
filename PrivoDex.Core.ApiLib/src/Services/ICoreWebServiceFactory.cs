/*
 * Creates secure or open-access web services for a parent object, with a 30-second timeout unless
 * one is given.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public interface ICoreWebServiceFactory
    {
        ISecureCoreWebService CreateSecureService(object parent, int timeoutSeconds = 30);

        ICoreWebService CreateOpenAccessService(object parent, int timeoutSeconds = 30);
    }
}
