// Stand-in for Xamarin.Android.Net.AndroidClientHandler (Mono.Android): the HTTP handler that uses
// Android's network stack; here it is the machine's ordinary .NET handler.
using System.Net.Http;

namespace Xamarin.Android.Net
{
	public class AndroidClientHandler : HttpClientHandler
	{
	}
}
