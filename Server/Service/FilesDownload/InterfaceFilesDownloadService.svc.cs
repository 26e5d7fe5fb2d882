/*
 * Describes an interface file for transfer. FileName, FileLength and MapPath are serialized; the
 * plain filepath field is not, and carries the server path within the service.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;
using MELREVIO.Server.Core.Common.Utils;

namespace MELREVIO.Server.Service.FilesDownload
{
    [DataContract]
    public class InterfaceFileInfo
    {
        [DataMember]
        public string FileName { get; set; }

        [DataMember]
        public long FileLength { get; set; }

        [DataMember]
        public string MapPath { get; set; }

        public string filepath;
    }
}
