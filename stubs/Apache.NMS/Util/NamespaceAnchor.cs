// Stand-in for Apache.NMS.Util (Apache.NMS.dll): the server imports the namespace but uses none
// of its types; this marker only lets the import resolve.
namespace Apache.NMS.Util
{
    internal static class NamespaceAnchor
    {
    }
}
