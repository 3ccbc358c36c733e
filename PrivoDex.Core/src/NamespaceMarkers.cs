/*
 * Namespaces of this library that files here and in other parts import but use nothing from. A
 * namespace is seen from another assembly only through a type in it, so each holds one empty marker.
 */
namespace PrivoDex.Core.Constants
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Controllers.ValueObjects
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.LoggingLib
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Managers
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Services.Interfaces.Providers
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Settings
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ValueObjects
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Delegates
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Enums
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Helper
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Models.Managers
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Shared
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Utilities.Extensions
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.Views
{
    internal static class NamespaceMarker { }
}
