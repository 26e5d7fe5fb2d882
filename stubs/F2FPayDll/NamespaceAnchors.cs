// Stand-in for the other namespaces of the Alipay payment libraries (face-to-face SDK, open-API
// SDK, AlipayX, H5 refund helper) that the server imports but takes no type from; each marker only
// lets the import resolve.
namespace Com.Alipay { internal static class NamespaceAnchor { } }
namespace Com.Alipay.Domain { internal static class NamespaceAnchor { } }
namespace F2FPayDll { internal static class NamespaceAnchor { } }
namespace F2FPayDll.Bills.Request { internal static class NamespaceAnchor { } }
namespace F2FPayDll.MicroPay { internal static class NamespaceAnchor { } }
namespace F2FPayDll.Object { internal static class NamespaceAnchor { } }
namespace F2FPayDll.Object.Response { internal static class NamespaceAnchor { } }
namespace F2FPayDll.Utils { internal static class NamespaceAnchor { } }
namespace F2fPayDLL { internal static class NamespaceAnchor { } }
namespace F2FPay { internal static class NamespaceAnchor { } }
namespace F2FPayUnit.util { internal static class NamespaceAnchor { } }
namespace F2FPAYWebAPI { internal static class NamespaceAnchor { } }
namespace Aop.Api.Domain { internal static class NamespaceAnchor { } }
namespace AopSdk { internal static class NamespaceAnchor { } }
namespace AlipayX { internal static class NamespaceAnchor { } }
namespace Alipay { internal static class NamespaceAnchor { } }
namespace Alipay.EbppInvoice.SDK.Util { internal static class NamespaceAnchor { } }
namespace H5HotelRefund { internal static class NamespaceAnchor { } }
namespace H5HotelRefund.util { internal static class NamespaceAnchor { } }
