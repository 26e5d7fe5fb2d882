// Stand-in for Prism 4/5 namespaces that the client only imports (Microsoft.Practices.Prism, .Events, .PubSubEvents,
// .ViewModel, .Mvvm): each marker makes its namespace exist so the using directives resolve.
namespace Microsoft.Practices.Prism
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.Prism.Events
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.Prism.PubSubEvents
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.Prism.ViewModel
{
    internal static class NamespaceMarker { }
}

namespace Microsoft.Practices.Prism.Mvvm
{
    internal static class NamespaceMarker { }
}
