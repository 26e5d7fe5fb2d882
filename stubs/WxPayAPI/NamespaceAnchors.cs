// Stand-in for the other namespaces of the WeChat libraries (WeChat contracts and interface
// models, card and RSA helpers) that the server imports but takes no type from; each marker only
// lets the import resolve.
namespace WeChat.Contract { internal static class NamespaceAnchor { } }
namespace WechatInterfaceModel { internal static class NamespaceAnchor { } }
namespace Wecard { internal static class NamespaceAnchor { } }
namespace WeCenterMobile.Security.RSA { internal static class NamespaceAnchor { } }
