// Stand-in for the card/ID reader device library DeviceAPI, which the client only imports: the marker makes the
// namespace exist.
namespace DeviceAPI
{
    internal static class NamespaceMarker { }
}
