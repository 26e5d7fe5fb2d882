/*
 * Data contract describing a downloadable file; filepath is a plain field, not a DataMember, so it
 * is never serialized to clients.
 */
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace MELREVIO.Server.Service.FilesDownload
{
    [DataContract]
    public class CusFileInfo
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
