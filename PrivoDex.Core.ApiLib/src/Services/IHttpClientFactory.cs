/*
 * Produces an HttpClient on request.
 */
using System.Net.Http;

namespace PrivoDex.Core.ApiLib.Services
{
	public interface IHttpClientFactory
	{
		HttpClient CreateHttpClient();
	}
}
