/*
 * Namespaces of this library that files in other parts import but use nothing from. A namespace
 * is seen from another assembly only through a type in it, so each holds one empty marker.
 */
namespace PrivoDex.Core.ApiLib.Attributes
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.Models.Enums
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.Models.Requests
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.Models.Responses
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.Models.DataBinding
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.Models.ApiModels.Channels.FeedItemContents
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.Utilities.Platform.Navigation
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.Utilities.Platform.Services
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.ViewModels.Interfaces
{
    internal static class NamespaceMarker { }
}

namespace PrivoDex.Core.ApiLib.ViewModels.Navigation
{
    internal static class NamespaceMarker { }
}
