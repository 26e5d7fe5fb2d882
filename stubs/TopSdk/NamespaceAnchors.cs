// Stand-in for the other namespaces of the Taobao Open Platform SDK (TopSdk.dll and its older
// "TOP" build) that the server imports but takes no type from; each marker only lets the import
// resolve.
namespace Top.Api.Domain { internal static class NamespaceAnchor { } }
namespace Top.Api.Util { internal static class NamespaceAnchor { } }
namespace TopSdk { internal static class NamespaceAnchor { } }
namespace TopSdk.Api.Entity { internal static class NamespaceAnchor { } }
namespace TopSdk.Api.Request { internal static class NamespaceAnchor { } }
namespace TopSdk.Api.Response { internal static class NamespaceAnchor { } }
namespace TopSdk.Qimen { internal static class NamespaceAnchor { } }
namespace TopSdk.Security { internal static class NamespaceAnchor { } }
namespace TopSdk.Util { internal static class NamespaceAnchor { } }
namespace TopSdk.VATSystem { internal static class NamespaceAnchor { } }
namespace TOP { internal static class NamespaceAnchor { } }
