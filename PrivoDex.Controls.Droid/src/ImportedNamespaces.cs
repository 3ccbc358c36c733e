// Namespaces of this library that the app's screens import but take no type from yet. A namespace
// exists for the compiler only through a type in it, so each holds one internal marker.

namespace PrivoDex.Controls.Droid.Adapters { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Copyables { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Fragments { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Framework.Commands { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Framework.Interfaces.Holders { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Models.Delegates { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Presenters.Attributes { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Presenters.Hosts { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Presenters.Interfaces { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Presenters.Presenters { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.ResourceHelpers { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Views { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Views.HeaderFooterViews { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Views.ViewCells { internal static class NamespaceMarker { } }

namespace PrivoDex.Controls.Droid.Views.ViewPagers { internal static class NamespaceMarker { } }
