/*
 * A contract whose Handle method takes a Uri and returns a bool.
 */
using System;

namespace PrivoDex.Core.Controllers
{
	public interface IDeepLinkController
    {
        bool Handle(Uri uri);
    }
}
