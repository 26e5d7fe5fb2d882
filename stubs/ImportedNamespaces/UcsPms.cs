// Stand-in for the UCS PMS SDK (Ucs.Pms.Sdk).
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace Ucs.Pms.Sdk.Client { internal static class NamespaceAnchor { } }
namespace Ucs.Pms.Sdk.Client.Request { internal static class NamespaceAnchor { } }
namespace Ucs.Pms.Sdk.Request { internal static class NamespaceAnchor { } }
