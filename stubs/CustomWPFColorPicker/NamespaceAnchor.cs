// Stand-in for the CustomWPFColorPicker colour-picker control library (CustomWPFColorPicker.dll).
// The global-parameter editors import its namespace but take no type from it; the marker only lets the
// import resolve.
namespace CustomWPFColorPicker { internal static class NamespaceAnchor { } }
