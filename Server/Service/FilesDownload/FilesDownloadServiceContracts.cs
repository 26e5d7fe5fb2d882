using System.ServiceModel;

namespace MELREVIO.Server.Service.FilesDownload
{
    /// <summary>Operations of FilesDownloadService; declared in parts beside the pieces that implement them.</summary>
    [ServiceContract]
    public partial interface IFilesDownloadService
    {
    }
}
