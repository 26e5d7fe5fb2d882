// Stand-in for the ICBC open-platform payment SDK (Icbc.Opa.Sdk).
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace Icbc.Opa.Sdk.Client { internal static class NamespaceAnchor { } }
namespace Icbc.Opa.Sdk.Client.Request { internal static class NamespaceAnchor { } }
namespace Icbc.Opa.Sdk.Common { internal static class NamespaceAnchor { } }
namespace Icbc.Opa.Sdk.Util.encoders { internal static class NamespaceAnchor { } }
