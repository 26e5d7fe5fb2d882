// Namespaces that this part imports (using) but takes no type from; an anchor makes each exist.
namespace Medi.Logic { internal static class NamespaceAnchor { } }
namespace Characters { internal static class NamespaceAnchor { } }
namespace CommonControl { internal static class NamespaceAnchor { } }
namespace MessageManagement { internal static class NamespaceAnchor { } }
