/*
 * Serves interface packages as a download stream over WCF. The equipment type code picks a
 * subfolder under the server install path, and brandType picks a .zip file in it. The whole file
 * is returned as a read-only stream with a force-download content type. Names that resolve outside
 * the chosen folder, unknown type codes and missing files all end in a FaultException.
 */
using System;
using System.IO;
using System.ServiceModel;
using System.ServiceModel.Web;
using MELREVIO.Server.Core.Common.Utils;
using MELREVIO.Server.Common;
using MELREVIO.Server.Service.FilesDownload;

namespace MELREVIO.Server.Service.FilesDownload.Impl
{
    /// <summary>
    /// With Multiple concurrency, downloads can run in parallel; each call opens its own FileStream
    /// with FileShare.Read, so readers of the same file do not block one another.
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class InterfaceFilesDownloadService : BaseService, IInterfaceFilesDownloadService
    {
        //获取文件保存路径及文件名
        private string GetInterfaceFilePathInServer(string equipmentType, string brandType)
        {
            //文件存放目录：C:\MELREVIO.CMSWebSite\InterfaceFile  C:\MELREVIO.CMSWebSite\InterfaceFile\Id 
            string serverpirpath = ServerInfo.ServerInstallPath;
            // Type "1" maps to Lock, "2" to Id and "3" to Member. Any other code leaves the path
            // null, and the existence check below then returns null.
            string sv_filepath = null;

            if (equipmentType == "1")//锁类
            {
                //C:\MELREVIO.CMSWebSite\InterfaceFile\Lock\ 厂商6.15.zip
                sv_filepath = serverpirpath + @"\InterfaceFile\Lock\";
                sv_filepath = CombineInFolder(sv_filepath, brandType + ".zip");
            }
            else if (equipmentType == "2")//证件类
            {
                //C:\MELREVIO.CMSWebSite\InterfaceFile\Id\厂商6.15.zip
                sv_filepath = serverpirpath + @"\InterfaceFile\Id\";
                sv_filepath = CombineInFolder(sv_filepath, brandType + ".zip");
            }
            else if (equipmentType =="3")
            {
                //C:\MELREVIO.CMSWebSite\InterfaceFile\Member\厂商6.15.zip
                sv_filepath = serverpirpath + @"\InterfaceFile\Member\";
                sv_filepath = CombineInFolder(sv_filepath, brandType + ".zip");
            }

            // Returns null when the file is absent or CombineInFolder rejected the name;
            // File.Exists returns false for null.
            if (!System.IO.File.Exists(sv_filepath))
            {   
                sv_filepath = null;
            }

            return sv_filepath;
        }

        //拼接文件路径，超出目录时返回null
        private static string CombineInFolder(string folder, string fileName)
        {
            // GetFullPath resolves ".." segments and rooted names. A brandType of "..\x" under
            // ...\Lock\ resolves to ...\InterfaceFile\x.zip, which no longer starts with the Lock
            // folder, so null is returned. The comparison ignores case, as Windows paths do.
            string combined = System.IO.Path.Combine(folder, fileName);
            string baseFull = System.IO.Path.GetFullPath(folder);
            string full = System.IO.Path.GetFullPath(combined);
            if (!full.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase))
            {
                return null;
            }
            return combined;
        }

        //文件流
        public Stream DownloadInterfaceFileStream(string equipmentType, string brandType)
        {
            // offset and len are fixed at 0, so the whole file is always sent from its first byte.
            long offset = 0;
            long len = 0;
            
            InterfaceFileInfo fileinfo = new InterfaceFileInfo();

            try
            {
                var filePath = GetInterfaceFilePathInServer(equipmentType, brandType);
                if (!string.IsNullOrWhiteSpace(filePath))
                {
                    fileinfo.filepath = filePath;
                }
            }
            catch (System.Exception ex)
            {

                // Lookup errors are only written to the console. filepath stays null, so the
                // existence check below raises the fault.
                Console.WriteLine(ex.Message);
            }

            if (!System.IO.File.Exists(fileinfo.filepath))
                throw new FaultException("没找到文件：" + fileinfo.filepath);

            System.IO.FileInfo finfo = new FileInfo(fileinfo.filepath);
            fileinfo.FileLength = finfo.Length;
            // A len of 0 means "to the end": a 1,000-byte file gives len = 1000 - 0 = 1000.
            if (len == 0)//分段下载字节数
                len = fileinfo.FileLength - offset;

            OutgoingWebResponseContext ctx = WebOperationContext.Current.OutgoingResponse;
            ctx.ContentType = "application/force-download";

            // The file stream goes to CusStreamReader with the byte range, and WCF reads the
            // returned stream as the response body.
            CusStreamReader cu_stream = new CusStreamReader(new System.IO.FileStream(fileinfo.filepath, FileMode.Open, FileAccess.Read, FileShare.Read), offset, len);
                cu_stream.Reading += t => { };

            return cu_stream;
        }

    }
}
