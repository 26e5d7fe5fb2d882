/*
 * Declares the IUpdateService WCF contract. Its operations record DownLoadPacketInfo, answer
 * update checks with booleans, trigger the download and update steps, unpack a zip and copy a
 * directory, and read the last THUpdateLog. Each operation runs in the service host process.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using MELREVIO.Server.Business.Hotel;
using MELREVIO.Server.Business.Hotel.Impl;
using MELREVIO.Server.Models.Hotel;
using log4net;
using MELREVIO.Server.Common;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Common.Utils;
using MELREVIO.Server.Core.Common.Serializer;
using System;
using System.Xml;
using MELREVIO.Server.Service.Hotel.Impl;
using System.IO;
using ICSharpCode.SharpZipLib.Zip;
using System.ServiceModel;
using System.ServiceModel.Configuration;
using System.Configuration;
using System.Diagnostics;
using System.Net;
using System.ServiceModel.Web;
using MELREVIO.Server.Core.Common;
using MELREVIO.Server.Core.Common.Serializer.ObjectSerializer;
using Constants = MELREVIO.Server.Common.Constants;
using MELREVIO.Server.Service.FilesDownload.Impl;

namespace MELREVIO.Server.Service.FilesDownload
{
    public partial interface IUpdateService
    {
        [OperationContract]
        void SaveDownLoadPacketInfo(DownLoadPacketInfo downLoadPacketInfo);

        [OperationContract]
        bool IsUpdate();

        [OperationContract]
        bool HasDownloadPacket();

        [OperationContract]
        bool HasUpdateForS();

        /// <summary>
        /// Only this check takes input from the caller, a version string. The other boolean checks
        /// take no parameters.
        /// </summary>
        [OperationContract]
        bool HasUpdateForC(string cVersionNo);

        /// <summary>
        /// This is a void operation and is not marked IsOneWay, so the caller waits for the reply
        /// and any failure on the host comes back as a fault.
        /// </summary>
        [OperationContract]
        void StartUpdateExe();

        [OperationContract]
        void DownLoadPacket();

        /// <summary>
        /// The paths are resolved on the service host's file system, not on the caller's machine,
        /// because the operation runs in the host process. The same holds for CopyDirectory.
        /// </summary>
        [OperationContract]
        void UnZipFile(string zipFilePath, string targetDir);

        [OperationContract]
        void CopyDirectory(string sourceDirName, string destDirName);

        [OperationContract]
        THUpdateLog GetLastUpdateLog();
    }
}
