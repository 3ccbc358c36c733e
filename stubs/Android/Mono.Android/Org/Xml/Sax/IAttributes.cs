// Stand-in for org.xml.sax.Attributes as bound by Mono.Android: the attribute list of an XML
// start tag.
using Android.Runtime;
using Java.Interop;

namespace Org.Xml.Sax
{
	[Register("org/xml/sax/Attributes", "", "Org.Xml.Sax.IAttributesInvoker")]
	public interface IAttributes : IJavaObject, IJavaPeerable
	{
	}
}
