// Stand-in for Java.Interop.IJavaPeerable: a managed object paired with a (fake) Java object.
using System;

namespace Java.Interop
{
	public interface IJavaPeerable : IDisposable
	{
		JniPeerMembers JniPeerMembers { get; }
	}
}
