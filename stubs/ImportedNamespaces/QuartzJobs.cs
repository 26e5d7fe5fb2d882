// Stand-in for job libraries built on Quartz (QuartzTest, QuartzJob, the Oracle job store add-on
// Quartz.Job.oracle) and for Quartz.AdoJobStore, a namespace the served Quartz package lacks.
// The server imports these namespaces but takes no type from them; each marker only lets the
// import resolve.
namespace QuartzTest.Job { internal static class NamespaceAnchor { } }
namespace QuartzJob.job { internal static class NamespaceAnchor { } }
namespace Quartz.Job.oracle { internal static class NamespaceAnchor { } }
namespace Quartz.AdoJobStore { internal static class NamespaceAnchor { } }
