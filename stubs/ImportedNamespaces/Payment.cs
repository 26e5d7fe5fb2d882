// Stand-in for payment and cash-register helper libraries (PayUtil, MobilePayService, the UnionPay service, TransactionsTools, CashRegisterManagement).
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace PayUtil { internal static class NamespaceAnchor { } }
namespace MobilePayService.Message.Responses { internal static class NamespaceAnchor { } }
namespace Melrevio.Lng.Unionpay.Service { internal static class NamespaceAnchor { } }
namespace TransactionsTools { internal static class NamespaceAnchor { } }
namespace CashRegisterManagement.DataBase.Common.Utils { internal static class NamespaceAnchor { } }
