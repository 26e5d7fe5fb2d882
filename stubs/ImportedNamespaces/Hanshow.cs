// Stand-in for the Hanshow electronic shelf-label SDK (Hanshow.Sdk).
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace Hanshow.Sdk.Client { internal static class NamespaceAnchor { } }
namespace Hanshow.Sdk.Client.Request.MSIApi { internal static class NamespaceAnchor { } }
