// Stand-in for the push part of the cloud web-service reference (MELREVIO.Server.WebService.Jpush):
// the server imports the namespace but takes no type from it; this marker only lets it resolve.
namespace MELREVIO.Server.WebService.Jpush { internal static class NamespaceAnchor { } }
