// Stand-in for ActiveReports 10 namespaces that the client only imports (section reports, PDF/HTML export, utilities):
// each marker makes its namespace exist so the using directives resolve.
namespace GrapeCity.ActiveReports.Document.Section { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.SectionReportModel { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.SectionDocument.Section { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Section { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Util { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.IO { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Expressions { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Control { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Export.Excel.Section { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Export.Pdf.Page { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Export.Pdf.Section { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Export.Html.Page { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Export.Html.Section { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Extensibility.Rendering.IO { internal static class NamespaceMarker { } }
namespace GrapeCity.ActiveReports.Extensibility.Rendering.Components { internal static class NamespaceMarker { } }
