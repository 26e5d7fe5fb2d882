// Stand-in for OTA channel and partner-hotel libraries (Ctrip entities, HuaZhu, HotelQuadeNia, RaldeVia, PMSForDorreRio, the HL7 protocol library).
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace ctrip.entity { internal static class NamespaceAnchor { } }
namespace HuaZhu { internal static class NamespaceAnchor { } }
namespace HotelQuadeNia { internal static class NamespaceAnchor { } }
namespace RaldeVia.Interface.Service { internal static class NamespaceAnchor { } }
namespace PMSForDorreRio { internal static class NamespaceAnchor { } }
namespace NeoSoft.HL7Protocol { internal static class NamespaceAnchor { } }
