// Stand-in for org.w3c.dom.xpath as bound by Mono.Android (the app only imports the namespace).
using Android.Runtime;
using Java.Interop;

namespace Org.W3c.Dom.Xpath
{
	[Register("org/w3c/dom/xpath/XPathResult", "", "Org.W3c.Dom.Xpath.IXPathResultInvoker")]
	public interface IXPathResult : IJavaObject, IJavaPeerable
	{
	}
}
