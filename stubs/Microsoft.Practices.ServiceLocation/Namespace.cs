// Stand-in for CommonServiceLocator 1.x's namespace Microsoft.Practices.ServiceLocation, which the client only imports
// (the served CommonServiceLocator 2.0.5 names it CommonServiceLocator): the marker makes the namespace exist.
namespace Microsoft.Practices.ServiceLocation
{
    internal static class NamespaceMarker { }
}
