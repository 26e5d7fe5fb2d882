/*
 * Adds one WCF operation to IInterfaceFilesDownloadService: it takes an equipment type and a brand
 * type as strings and returns the content to the caller as a Stream.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.FilesDownload;
using MELREVIO.Server.Service.FilesDownload.Impl;

namespace MELREVIO.Server.Service.FilesDownload
{
    public partial interface IInterfaceFilesDownloadService
    {
        [OperationContract]
        Stream DownloadInterfaceFileStream(string equipmentType, string brandType);
    }
}
