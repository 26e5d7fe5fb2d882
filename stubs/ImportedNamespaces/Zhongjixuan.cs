// Stand-in for the Zhongjixuan device SDK (ZhongjixuanCSXTV3).
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace ZhongjixuanCSXTV3.Model { internal static class NamespaceAnchor { } }
namespace ZhongjixuanCSXTV3.Util { internal static class NamespaceAnchor { } }
namespace ZhongjixuanCSXTV3.Util.Security { internal static class NamespaceAnchor { } }
