// Namespaces the part imports that hold no type of their own.
namespace Common.Enum { internal static class NamespaceAnchor { } }
namespace Common.Event.Common { internal static class NamespaceAnchor { } }
namespace Print { internal static class NamespaceAnchor { } }
namespace COMMON { internal static class NamespaceAnchor { } }
namespace CheckIn.View { internal static class NamespaceAnchor { } }
