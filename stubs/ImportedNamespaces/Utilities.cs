// Stand-in for general helper libraries (Sytavan, Solralin, Dt, DaoFactory, CrmService network helpers, CommonUtility, AUtility, MelrevioUtil, Basic.Framework logging, AI.ECS AOP API, Account contracts, UnitMediApi, MessageTemplate, MQ).
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace Sytavan.Server.Common { internal static class NamespaceAnchor { } }
namespace Sytavan.Server.Common.Constants { internal static class NamespaceAnchor { } }
namespace Solralin.Util { internal static class NamespaceAnchor { } }
namespace Solralin.Util.Notification { internal static class NamespaceAnchor { } }
namespace Dt.Base { internal static class NamespaceAnchor { } }
namespace DaoFactory { internal static class NamespaceAnchor { } }
namespace CrmService.Services.Utilities.Network.Http { internal static class NamespaceAnchor { } }
namespace CommonUtility { internal static class NamespaceAnchor { } }
namespace AUtility { internal static class NamespaceAnchor { } }
namespace MelrevioUtil { internal static class NamespaceAnchor { } }
namespace Basic.Framework.Logging { internal static class NamespaceAnchor { } }
namespace AI.ECS.AOP.API { internal static class NamespaceAnchor { } }
namespace AI.ECS.AOP.API.Constant { internal static class NamespaceAnchor { } }
namespace Account.Contract { internal static class NamespaceAnchor { } }
namespace UnitMediApi { internal static class NamespaceAnchor { } }
namespace MessageTemplate.IService { internal static class NamespaceAnchor { } }
namespace MQ { internal static class NamespaceAnchor { } }
