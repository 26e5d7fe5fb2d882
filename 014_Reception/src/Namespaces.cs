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
namespace CustomerManagement.Bussiness { internal static class NamespaceAnchor { } }
