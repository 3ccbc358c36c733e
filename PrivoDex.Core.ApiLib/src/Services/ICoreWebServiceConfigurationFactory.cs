/*
 * Creates secure or open service configurations; out variance lets a factory of a derived
 * configuration type stand in for a base one.
 */
namespace PrivoDex.Core.ApiLib.Services
{
    public interface ICoreWebServiceConfigurationFactory<out TCoreWebServiceConfiguration>
        where TCoreWebServiceConfiguration : ICoreWebServiceConfiguration
    {
        TCoreWebServiceConfiguration CreateSecureServiceConfiguration();

        TCoreWebServiceConfiguration CreateServiceConfiguration();
    }
}
