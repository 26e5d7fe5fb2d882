// Stand-in for the QR-code libraries ThoughtWorks.QRCode and the old zxing port (ThoughtWorks.QRCode.dll, zxing.dll).
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace ThoughtWorks.QRCode.Codec { internal static class NamespaceAnchor { } }
namespace zxing { internal static class NamespaceAnchor { } }
