// Namespaces that files of this part import but that hold none of the part's types here.
namespace Reception.AccountsProcessView.SmallView { internal static class NamespaceAnchor { } }
namespace Reception.BaseInfo { internal static class NamespaceAnchor { } }
namespace Reception.Behavior { internal static class NamespaceAnchor { } }
namespace Reception.BusinessView { internal static class NamespaceAnchor { } }
namespace Reception.Cashier.ViewPage { internal static class NamespaceAnchor { } }
namespace Reception.CheckInProcessView { internal static class NamespaceAnchor { } }
namespace Reception.DataServices.Client { internal static class NamespaceAnchor { } }
namespace Reception.UserView { internal static class NamespaceAnchor { } }
namespace Reception.Utility { internal static class NamespaceAnchor { } }
namespace Reception.Views { internal static class NamespaceAnchor { } }
namespace Reception.Views.Front { internal static class NamespaceAnchor { } }
namespace Reception.WindowsBase { internal static class NamespaceAnchor { } }
namespace PrdtRM { internal static class NamespaceAnchor { } }
namespace PrintDocument.CashierManageService { internal static class NamespaceAnchor { } }
namespace PrintDocument.PrintPassengerACService { internal static class NamespaceAnchor { } }
namespace PrintDocument.DataProvider { internal static class NamespaceAnchor { } }
namespace PrintDocument.Model { internal static class NamespaceAnchor { } }
namespace ReportManage { internal static class NamespaceAnchor { } }
namespace ReportManage.ReportViewer { internal static class NamespaceAnchor { } }
namespace ReportsDAO { internal static class NamespaceAnchor { } }
// RefundManageWindow names Common.Properties.Resources in an alias it does not use; Common has no resource class.
namespace Common.Properties { internal static class Resources { } }
