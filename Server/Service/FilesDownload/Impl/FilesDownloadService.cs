/*
 * Streams the latest client update package to a caller over WCF web HTTP. It takes the first
 * update log with CanUpdate = 1 and derives the package folder from that log's file name under the
 * download directory beside the server install path. It then returns C.zip from that folder,
 * wrapped in a CusStreamReader. A missing log, a failed lookup or an absent file all end in a
 * FaultException that names the path.
 */
using System.IO;
using System.Linq;
using System;
using System.ServiceModel.Web;
using System.ServiceModel;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Service.Hotel.Impl;

namespace MELREVIO.Server.Service.FilesDownload.Impl
{
     [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class FilesDownloadService : BaseService, IFilesDownloadService
    {

        /// <summary>
        /// 断点续传，下载文件
        /// </summary>
        /// <param name="p"></param>
        /// <returns></returns>
        public Stream DownloadFileStream(string p)
        {
            long offset = 0;
            long size = 0;

            CusFileInfo info = new CusFileInfo();


            try
            {
                //获取最新文件名
                var hotelService = new HotelService();
                var searchHUpdateLog = new THUpdateLog
                {
                    CanUpdate = 1
                };
                var sysdeUpdateJlogList = hotelService.SearchHUpdateLog(searchHUpdateLog);
                if (sysdeUpdateJlogList.Count > 0)
                {
                    //获取文件存放路径                
                    string fileName = sysdeUpdateJlogList.First().FileName.Substring(0, sysdeUpdateJlogList.First().FileName.LastIndexOf(".", StringComparison.Ordinal));
                    // The folder name is the log's FileName without its extension, e.g.
                    // abc\pkg.zip gives abc\pkg; a name without a dot makes Substring throw, which
                    // the catch below only logs.
                    int i = MELREVIO.Server.Common.ServerInfo.ServerInstallPath.LastIndexOf("\\", StringComparison.Ordinal); //获取下载文件保存路径
                    // Everything before the last backslash of ServerInstallPath is the base, so
                    // the install path D:\App\Server with abc\pkg gives D:\App\download\abc\pkg\.
                    string hotelUpdatePath = MELREVIO.Server.Common.ServerInfo.ServerInstallPath.Substring(0, i) + "\\download\\" + fileName + "\\";
                    info.filepath = Path.Combine(hotelUpdatePath, "C.zip");

                }
            }
            catch (Exception ex)
            {
                System.Console.WriteLine(ex.Message);
            }

            // If no path was set, filepath is still null and File.Exists returns false, so this
            // fault also covers a failed or empty lookup.
            if (!File.Exists(info.filepath))
            {
                throw new FaultException("没找到文件：" + info.filepath);
            }

            //文件大小，用于客户端的显示
           
            FileInfo fileInfo = new FileInfo(info.filepath);
            info.FileLength = fileInfo.Length;
            // offset and size start at 0 and are never taken from the request, so the whole file
            // is sent from its first byte.
            if (size == 0)
            {
                size = info.FileLength - offset;
            }

            //客户端response的一些设置
            System.ServiceModel.Web.OutgoingWebResponseContext response = WebOperationContext.Current.OutgoingResponse;
            response.ContentType = "application/force-download";
           
            CusStreamReader stream = new CusStreamReader(new FileStream(info.filepath, FileMode.Open, FileAccess.Read, FileShare.Read), offset, size);
            stream.Reading += t =>
            {
            };
           
            return stream;
        }
    }
}
