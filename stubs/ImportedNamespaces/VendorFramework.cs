// Stand-in for the vendor's shared libraries outside the server (MELREVIO.Common, .Network, .Framework, .IF, .ExternalInterface, .Contract, .Commons, .Business, .Service); MELREVIO.Utils is left out on purpose, since a namespace of that name would capture the server's calls to its Utils class.
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace MELREVIO.Common { internal static class NamespaceAnchor { } }
namespace MELREVIO.Network { internal static class NamespaceAnchor { } }
namespace MELREVIO.Framework { internal static class NamespaceAnchor { } }
namespace MELREVIO.FrameWork.Contract.Utils { internal static class NamespaceAnchor { } }
namespace MELREVIO.IF.Service { internal static class NamespaceAnchor { } }
namespace MELREVIO.IF.Common { internal static class NamespaceAnchor { } }
namespace MELREVIO.ExternalInterface.QrCode { internal static class NamespaceAnchor { } }
namespace MELREVIO.ExternalInterface.QccPos { internal static class NamespaceAnchor { } }
namespace MELREVIO.ExternalInterface.BOC { internal static class NamespaceAnchor { } }
namespace MELREVIO.ExternalInterface.Alipay { internal static class NamespaceAnchor { } }
namespace MELREVIO.Contract.Service.Common { internal static class NamespaceAnchor { } }
namespace MELREVIO.Commons.Utils { internal static class NamespaceAnchor { } }
namespace MELREVIO.Commons.Utils.Dynamic { internal static class NamespaceAnchor { } }
namespace MELREVIO.Business.DCyDBInvoker.DataAccess.MySQL { internal static class NamespaceAnchor { } }
namespace MELREVIO.Service.Hotel.Impl { internal static class NamespaceAnchor { } }
