/*
 * Minimal web service configuration that exposes only the API base URL.
 */
namespace PrivoDex.Core.ApiLib.Services
{
	public interface ICoreWebServiceConfiguration
	{
	    string ApiBaseUrl { get; }
	}
}
