// Stand-in for the door-lock system interface library PMS.LockSysInterface, which the client only imports: the marker
// makes the namespace exist.
namespace PMS.LockSysInterface
{
    internal static class NamespaceMarker { }
}
