/*
 * Adds one WCF operation to the IFilesDownloadService contract: it takes a single string and
 * returns a Stream, so the content reaches the caller as the raw message body.
 */
using System.IO;
using System.Linq;
using System;
using System.ServiceModel.Web;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel.Impl;
using MELREVIO.Server.Service.FilesDownload.Impl;

namespace MELREVIO.Server.Service.FilesDownload
{
    public partial interface IFilesDownloadService
    {
        [OperationContract]
        Stream DownloadFileStream(string p);
    }
}
