// Stand-in for Telerik namespaces that the client only imports (Telerik.Windows, Telerik.Windows.Data, .Controls.Navigation,
// .Controls.Input, .Controls.Primitives, .Controls.Input.Calendar.Primitives): each marker makes its namespace exist.
namespace Telerik.Windows
{
    internal static class NamespaceMarker { }
}

namespace Telerik.Windows.Data
{
    internal static class NamespaceMarker { }
}

namespace Telerik.Windows.Controls.Navigation
{
    internal static class NamespaceMarker { }
}

namespace Telerik.Windows.Controls.Input
{
    internal static class NamespaceMarker { }
}

namespace Telerik.Windows.Controls.Primitives
{
    internal static class NamespaceMarker { }
}

namespace Telerik.Windows.Controls.Input.Calendar.Primitives
{
    internal static class NamespaceMarker { }
}
