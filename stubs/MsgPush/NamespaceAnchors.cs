// Stand-in for the other namespaces of the push channel's libraries that the server imports but
// takes no type from; each marker only lets the import resolve.
namespace MsgPush.Contract { internal static class NamespaceAnchor { } }
namespace MsgPush.Contract.Model { internal static class NamespaceAnchor { } }
namespace MsgPush.Contract.Enum { internal static class NamespaceAnchor { } }
namespace MsgPush.Contract.Interface { internal static class NamespaceAnchor { } }
namespace MsgPush.Contract.Service { internal static class NamespaceAnchor { } }
namespace MsgPush.Impl { internal static class NamespaceAnchor { } }
namespace MsgPush.MelrevioPusher { internal static class NamespaceAnchor { } }
namespace MsgPush.MelrevioPusher.Contract { internal static class NamespaceAnchor { } }
namespace msgpush { internal static class NamespaceAnchor { } }
namespace MsgPushProxy { internal static class NamespaceAnchor { } }
namespace MsgPushContract { internal static class NamespaceAnchor { } }
namespace MELREVIO.MsgPush.Contract { internal static class NamespaceAnchor { } }
namespace ALNOTIX.MsgPush.Contract { internal static class NamespaceAnchor { } }
