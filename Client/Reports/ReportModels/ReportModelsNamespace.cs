namespace Report.Models
{
    /// <summary>Makes the namespace that the shift and performance report screens import exist.</summary>
    internal static class NamespaceMarker
    {
    }
}
