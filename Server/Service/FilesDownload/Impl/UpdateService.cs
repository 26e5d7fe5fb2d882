/*
 * Drives the server's self-update: it asks an update site whether a newer package exists,
 * downloads it, records it and launches an external updater. GetDownLoadPacketInfo queries the
 * site with the versions from the latest update log and parses the XML reply into a
 * DownLoadPacketInfo. DownLoadPacket then fetches the package asynchronously into a new GUID
 * folder under download, saves an update log and unpacks the package. HasUpdateForS, HasUpdateForC
 * and StartUpdateExe all read the newest log with CanUpdate = 1 through GetLastUpdateLog.
 * ServerInfo.UPDATE_STATE is process-wide state: it is 1 while a download runs and 0 otherwise.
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

namespace MELREVIO.Server.Service.FilesDownload.Impl
{
    /// <summary>
    /// Holds the fields parsed from the update site's XML reply; DownloadUpdateFile later fills
    /// packetPath with the local folder the package is saved into.
    /// </summary>
    public class DownLoadPacketInfo
    {
        private string _s_version_no;
        private string _c_version_no;
        private string _file_name;
        private string _path;
        private string _update_mode;
        private string _packetPath;
        private string _descript;

        /// <summary>
        /// 下载的客户端文件夹路径
        /// </summary>
        public string packetPath
        {
            set { _packetPath = value; }
            get { return _packetPath; }
        }

        /// <summary>
        /// s_version_no
        /// </summary>
        public string s_version_no
        {
            set { _s_version_no = value; }
            get { return _s_version_no; }
        }

        /// <summary>
        /// c_version_no
        /// </summary>
        public string c_version_no
        {
            set { _c_version_no = value; }
            get { return _c_version_no; }
        }

        /// <summary>
        /// file_name
        /// </summary>
        public string file_name
        {
            set { _file_name = value; }
            get { return _file_name; }
        }

        /// <summary>
        /// path
        /// </summary>
        public string path
        {
            set { _path = value; }
            get { return _path; }
        }

        /// <summary>
        /// update_mode
        /// </summary>
        public string update_mode
        {
            set { _update_mode = value; }
            get { return _update_mode; }
        }
        /// <summary>
        /// 内部版本更新描述
        /// </summary>
        public string vesiondescrip
        {
            set { _descript = value; }
            get { return _descript; }
        }

    }

    /// <summary>
    /// 文件更新服务
    /// </summary>
    [ServiceBehavior(IncludeExceptionDetailInFaults = true, ConcurrencyMode = ConcurrencyMode.Multiple, UseSynchronizationContext = false)]
    public class UpdateService : BaseService, IUpdateService
    {
        ILog log = LogManager.GetLogger(typeof(UpdateService));

        /// <summary>
        /// 保存更新包内容
        /// </summary>
        /// <param name="downLoadPacketInfo"></param>
        public void SaveDownLoadPacketInfo(DownLoadPacketInfo downLoadPacketInfo)
        {
            try
            {
                // Records a package described by the caller as updatable; update_mode must be a
                // number that fits in Int16, or Parse throws.
                THUpdateLog hotelUpdateLog = new THUpdateLog();
                hotelUpdateLog.CVersionNo = downLoadPacketInfo.c_version_no;
                hotelUpdateLog.CanUpdate = 1;
                // new DateTime() is the default DateTime value, not the current time.
                hotelUpdateLog.DownTime = new DateTime();
                // FileName joins packetPath and the package name with a backslash, so it carries
                // whatever folder the caller put in packetPath.
                hotelUpdateLog.FileName = downLoadPacketInfo.packetPath + "\\" + Constants.UPDATE_PACKET;
                hotelUpdateLog.SVersionNo = downLoadPacketInfo.s_version_no;
                hotelUpdateLog.UpdateMode = Int16.Parse(downLoadPacketInfo.update_mode);

               var hUpdateLogBusiness = SpringContextHolder<HUpdateLogBusiness>.GetObject("HUpdateLogBusiness");
                hUpdateLogBusiness.SaveHUpdateLog(hotelUpdateLog);

            }
            catch (Exception ex)
            {
                log.Error(ex);
                // Callers get a plain Exception carrying only the original message; the full
                // exception goes to the log.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// 检测程序是否更新中
        /// </summary>
        public bool IsUpdate()
        {
            // Any non-zero UPDATE_STATE counts as updating; DownLoadPacket sets it to 1 and puts
            // it back to 0.
            if (ServerInfo.UPDATE_STATE == 0)
            {
                return false;
            }
            return true;
        }



        /// <summary>
        /// 检测是否存在新的更新包可供下载
        /// </summary>
        public bool HasDownloadPacket()
        {
            // A package counts as available only when both the site's descriptor and the package
            // URL it names are reachable.
            DownLoadPacketInfo downLoadPacketInfo = GetDownLoadPacketInfo();
            if (downLoadPacketInfo == null)
            {
                return false;
            }
            string url = downLoadPacketInfo.path;
            if (!HttpHelper.IsWebResourceAvailable(url))
            {
                return false;
            }
            return true;

        }

        /// <summary>
        /// 检测是否存在S版本更新
        /// </summary>
        public bool HasUpdateForS()
        {
            bool hasUpdate = false;
            //最新的更新日志
            THUpdateLog hotelUpdateLog = GetLastUpdateLog();
            if (hotelUpdateLog == null || string.IsNullOrWhiteSpace(hotelUpdateLog.SVersionNo))
            {

                return false;
            }


            //系统版本比较
            Version hotelVersion = Version.Parse(hotelUpdateLog.SVersionNo.Trim());
            Version currentVersion = ServerInfo.CURRENTVERSION;
            // E.g. a log version of 2.1 against a current version of 2.0 gives true, while 1.9 or
            // 2.0 gives false; a malformed SVersionNo, such as one with a single component, makes
            // Version.Parse throw before this point.
            if (hotelVersion.Equals(currentVersion))
            {
                //没有新版本
                return false;
            }
            else if (hotelVersion.CompareTo(currentVersion) > 0)
            {
                hasUpdate = true;
            }

            return hasUpdate;
        }


        /// <summary>
        /// 检测是否存在C版本更新
        /// </summary>
        public bool HasUpdateForC(string cVersionNo)
        {
            bool hasUpdate = false;
            if (string.IsNullOrWhiteSpace(cVersionNo))
            {
                return false;
            }

            //最新的更新日志
            THUpdateLog hotelUpdateLog = GetLastUpdateLog();
            Version currentVersion = ServerInfo.CURRENTVERSION;

            if (hotelUpdateLog == null || string.IsNullOrWhiteSpace(hotelUpdateLog.CVersionNo))
            {

                return false;
            }
            // The log's C version is compared with the client's version from the argument; both
            // are trimmed, and Version.Parse throws on malformed input.
            Version hotelVersion = Version.Parse(hotelUpdateLog.CVersionNo.Trim());

            //客户端版本比较

            if (hotelVersion.Equals(Version.Parse(cVersionNo.Trim())))
            {
                //没有新版本
                return false;
            }
            else if (hotelVersion.CompareTo(Version.Parse(cVersionNo.Trim())) > 0 && hotelVersion.Equals(currentVersion))
            {
                // Reached only when the log's C version is newer than the client's and also equals
                // the server's current version, e.g. log 1.2.0, client 1.1.0 and server 1.2.0 give
                // true, but with server 1.1.5 the result stays false.
                hasUpdate = true;
            }

            return hasUpdate;
        }

        /// <summary>
        /// 启动更新程序
        /// </summary>
        public void StartUpdateExe()
        {

            //下载保存路径
            int i = ServerInfo.ServerInstallPath.LastIndexOf("\\");
            // The install path is cut at its last backslash, and the download and updateServer
            // folders sit beside it; with no backslash, LastIndexOf returns -1 and Substring
            // throws.
            string downloadPath = ServerInfo.ServerInstallPath.Substring(0, i) + "\\download\\";
            if (!Directory.Exists(downloadPath))
            {
                Directory.CreateDirectory(downloadPath);
            }

            string zipPath = "";//zip文件路径
            string zipfilesavepath = "";//解压文件存放路径
            string svNo = "";//s版本号
            //获取最新文件名
            THUpdateLog hotelUpdateLog = GetLastUpdateLog();         
            if (hotelUpdateLog != null && !string.IsNullOrWhiteSpace(hotelUpdateLog.FileName))
            {
                // The stored FileName is a GUID folder plus the package name; dropping the
                // extension gives the folder UnZipPacket extracted the package into, and S.zip is
                // expected there.
                string fileName = hotelUpdateLog.FileName.Substring(0, hotelUpdateLog.FileName.LastIndexOf(".", StringComparison.Ordinal));//非必须
                //文件压缩包存放路径
                zipPath = Path.Combine(downloadPath + fileName + "\\", "S.zip");

                log.Info("S.zip存放路径:"+zipPath);
                //解压文件存放路径
                zipfilesavepath = downloadPath + fileName + "\\S";

                FileInfo info1 = new FileInfo(zipPath);
                // A read-only S.zip is reset to Normal attributes before extraction; reading
                // Attributes throws if S.zip does not exist.
                if (info1.Attributes.ToString().IndexOf("ReadOnly") != -1)
                {
                    info1.Attributes = FileAttributes.Normal;
                }
                svNo = hotelUpdateLog.SVersionNo;
            }
            // With no usable update log there is nothing to unpack, so no updater is started.
            if (string.IsNullOrWhiteSpace(zipPath))
            {
                return;
            }

            //解压S文件夹
            UnZipFile(zipPath, zipfilesavepath);

            //Update工具路径
            string updatePath = ServerInfo.ServerInstallPath.Substring(0, i) + "\\updateServer";
            if (!Directory.Exists(updatePath))
            {
                Directory.CreateDirectory(updatePath);
            }
            string upexePath = Path.Combine(updatePath + "\\AutoUpdater", "AutoUpdater.exe");

            // The updater is copied from the application directory into updateServer and started
            // from that copy.
            CopyDirectory(ServerInfo.APPLICATIONDIRECTORY + "\\AutoUpdater", updatePath + "\\AutoUpdater");

            int currentPid = Process.GetCurrentProcess().Id;

            // Arguments follow the word update in this order: CallExeName, updateServer path,
            // application directory, extracted S folder, S version and current process id, each as
            // Base64 of its UTF-8 bytes so that embedded spaces cannot split an argument.
            ProcessStartInfo info = new ProcessStartInfo(upexePath)
            {
                UseShellExecute = true,
                WorkingDirectory = upexePath.Substring(0, upexePath.LastIndexOf(Path.DirectorySeparatorChar)),
                //参数用空格隔开，此处使用了base64编码防止冲突
                Arguments = "update " + Convert.ToBase64String(Encoding.UTF8.GetBytes(ServerInfo.CallExeName)) + " "
                                      + Convert.ToBase64String(Encoding.UTF8.GetBytes(updatePath)) + " "
                                      + Convert.ToBase64String(Encoding.UTF8.GetBytes(ServerInfo.APPLICATIONDIRECTORY)) + " "
                                      + Convert.ToBase64String(Encoding.UTF8.GetBytes(zipfilesavepath)) + " "
                                      + Convert.ToBase64String(Encoding.UTF8.GetBytes(svNo))+ " "
                                      + Convert.ToBase64String(Encoding.UTF8.GetBytes(currentPid.ToString()))
            };
           // Process.Start returns once the updater is launched; this method does not wait for it.
           Process.Start(info);
        }


        /// <summary>
        /// 下载更新包
        /// </summary>
        public void DownLoadPacket()
        {
            //正在更新，不能在下载
            if (ServerInfo.UPDATE_STATE == 1)
            {
                return;
            }
           // From here, every exit path must put UPDATE_STATE back to 0; otherwise IsUpdate keeps
           // reporting an update and later calls return at the check above.
           ServerInfo.UPDATE_STATE = 1;
            try
            {
                DownLoadPacketInfo downLoadPacketInfo = GetDownLoadPacketInfo();
                if (downLoadPacketInfo == null)
                {
                    ServerInfo.UPDATE_STATE = 0;
                    return;
                }
                //更新包下载地址
                string url = downLoadPacketInfo.path;
                //检测是否存在可下载的更新包
                if (!HttpHelper.IsWebResourceAvailable(url))
                {
                    ServerInfo.UPDATE_STATE = 0;
                    return;
                }

                //下载的更新包名称
                string fileName = url.Substring(url.LastIndexOf("/") + 1);

                // The package name is the URL's last segment, e.g. a URL ending in
                // /files/update.zip gives update.zip.
                bool downloadResult = DownloadUpdateFile(fileName, downLoadPacketInfo);

                // The result is read right after the asynchronous download starts; if it is false,
                // UPDATE_STATE stays 1 here, and the download callback clears it when it finishes.
                if (downloadResult)
                {
                    ServerInfo.UPDATE_STATE = 0;
                }
            }
            catch (Exception ex)
            {
                log.Error(ex);
                ServerInfo.UPDATE_STATE = 0;
                throw;
            }


        }


        /// <summary>
        /// 解压文件
        /// </summary>
        /// <param name="zipFilePath">源压缩文件</param>
        /// <param name="targetDir">解压文件路径</param>
        public void UnZipFile(string zipFilePath, string targetDir)
        {
            FastZipEvents events = new FastZipEvents();
            FastZip zip = new FastZip(events);
            zip.ExtractZip(zipFilePath, targetDir, "");
        }

        /// <summary>
        /// 拷贝文件夹
        /// </summary>
        /// <param name="sourceDirName">源文件夹</param>
        /// <param name="destDirName">目标文件夹</param>
        public void CopyDirectory(string sourceDirName, string destDirName)
        {
            try
            {
                if (!Directory.Exists(destDirName))
                {
                    Directory.CreateDirectory(destDirName);
                    File.SetAttributes(destDirName, File.GetAttributes(sourceDirName));
                }

                // Adds a trailing separator so file and folder names can be appended directly.
                if (destDirName[destDirName.Length - 1] != Path.DirectorySeparatorChar)
                {
                    destDirName = destDirName + Path.DirectorySeparatorChar;
                }
                

                string[] files = Directory.GetFiles(sourceDirName);
                foreach (string file in files)
                {
                    // Files whose name contains Thumbs are skipped; all other files overwrite
                    // existing copies.
                    if (!Path.GetFileName(file).Contains("Thumbs"))
                    {
                            File.Copy(file, destDirName + Path.GetFileName(file), true);
                        
                        //强制设置成可读可写
                        File.SetAttributes(destDirName + Path.GetFileName(file), FileAttributes.Normal);
                    }
                }

                string[] dirs = Directory.GetDirectories(sourceDirName);
                foreach (string dir in dirs)
                {
                    // Subfolders are copied recursively; a failure deep down is logged and wrapped
                    // again at every level on the way up.
                    CopyDirectory(dir, destDirName + Path.GetFileName(dir));
                }
            }
            catch (Exception ex)
            {
                log.Error("复制文件异常:" + ex.Message+"------"+ex.ToString());
                throw new Exception("复制文件错误");
            }

        }

        /// <summary>
        /// 解压更新包
        /// </summary>
        /// <param name="downLoadPacketInfo"></param>
        private void UnZipPacket(DownLoadPacketInfo downLoadPacketInfo)
        {
            //源压缩文件
            string zipFilePath = downLoadPacketInfo.packetPath + Constants.UPDATE_PACKET;
            string targetDir = downLoadPacketInfo.packetPath + Constants.UPDATE_PACKET.Substring(0, Constants.UPDATE_PACKET.LastIndexOf("."));
            ZipUtil.DeCompressionZip(zipFilePath, targetDir);
        }



        /// <summary>
        /// 获取最后一次更新日志
        /// </summary>
        public THUpdateLog GetLastUpdateLog()
        {
            var hUpdateLogBusiness = SpringContextHolder<HUpdateLogBusiness>.GetObject("HUpdateLogBusiness");
            // Returns the first log with CanUpdate = 1, in the order SearchHUpdateLog returns
            // them, or null when there is none.
            List<THUpdateLog> logs = hUpdateLogBusiness.SearchHUpdateLog(new THUpdateLog { CanUpdate = 1 });
            if (logs != null && logs.Count > 0)
            {
                return logs[0];
            }
            return null;
        }

        /// <summary>
        /// 获取下载包信息
        /// </summary>
        /// <returns></returns>
        private DownLoadPacketInfo GetDownLoadPacketInfo()
        {
            string svNo = string.Empty;
            string cvNo = string.Empty;
            THUpdateLog hotelUpdateLog = GetLastUpdateLog();
            if (hotelUpdateLog != null)
            {
                svNo = hotelUpdateLog.SVersionNo;
                cvNo = hotelUpdateLog.CVersionNo;
            }
            else
            {
                // With no update log yet, both the S and C versions default to the running
                // version.
                svNo = MELREVIO.Server.Common.Utils.Utils.CurrentVersion.ToString();
                cvNo = svNo;
            }
            DownLoadPacketInfo downLoadPacketInfo = new DownLoadPacketInfo();
            //酒店编码
            string hotelCode = string.Empty;
            var hHotelBusiness = SpringContextHolder<HHotelBusiness>.GetObject("HHotelBusiness");
            List<THHotel> hotels = hHotelBusiness.SearchHHotel(new THHotel());
            if (hotels != null && hotels.Count > 0)
            {
                // Only the first hotel's QlyHotelCode is sent; with no hotels, the code stays an
                // empty string.
                hotelCode = hotels[0].QlyHotelCode;
            }
            // The base URL comes from the DowloadUrl app setting, and the S version, C version and
            // hotel code fill the three placeholders in that order.
            string path = ConfigurationManager.AppSettings["DowloadUrl"] + "UpdateInfo.do?s_version_no={0}&c_version_no={1}&group_code={2}";
            path = string.Format(path, svNo, cvNo, hotelCode);
            if (!HttpHelper.IsWebResourceAvailable(path))
            {
                return null;
            }
            //获取更新包内容描述文件
            string newDescFileContent = HttpHelper.Get(path);
            // An empty or null reply is treated as no package.
            if ("".Equals(newDescFileContent) || newDescFileContent == null)
            {
                return null;
            }
            XmlDocument xmlDoc = XmlUtil.GetDoc(newDescFileContent);


            #region 解析最新更新内容文件

            XmlElement xmlRoot = xmlDoc.DocumentElement;
            string needUpdate = xmlRoot.GetAttribute("need");
            // A root attribute need equal to N returns null; any other value, including a missing
            // attribute (which GetAttribute returns as an empty string), goes on to parsing.
            if ("N".Equals(needUpdate))
            {
                return null;
            }
            XmlNodeList xmlNodeLst = xmlRoot.ChildNodes;
            // Only direct children of the root are read, matched by exact element name; unknown
            // elements are ignored, and missing ones leave their property null.
            foreach (XmlNode node in xmlNodeLst)
            {
                if (node.Name == "s_version_no")
                {
                    downLoadPacketInfo.s_version_no = node.InnerText;
                }
                if (node.Name == "c_version_no")
                {
                    downLoadPacketInfo.c_version_no = node.InnerText;
                }
                if (node.Name == "file_name")
                {
                    downLoadPacketInfo.file_name = node.InnerText;
                }
                if (node.Name == "path")
                {
                    downLoadPacketInfo.path = node.InnerText;
                }
                if (node.Name == "update_mode")
                {
                    downLoadPacketInfo.update_mode = node.InnerText;
                }
                if (node.Name == "des")
                {
                    // An empty description is stored as the text NULL, and the XML node itself is
                    // changed too.
                    if (node.InnerText.Equals(""))
                    {
                        node.InnerText = "NULL";
                    }
                    downLoadPacketInfo.vesiondescrip = node.InnerText;
                }
            }

            #endregion
            return downLoadPacketInfo;
        }

        private string GetDnsUrl()
        {
            // Reads the client endpoints from the executable's own configuration; each endpoint
            // overwrites strDnsUrl, so the last one wins.
            Configuration config = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
            ConfigurationSectionGroup cs = config.SectionGroups["system.serviceModel"];

            ServiceModelSectionGroup scheme = cs as ServiceModelSectionGroup;
            string strDnsUrl = string.Empty;
            if (scheme != null)
            {
                ClientSection client = scheme.Client;
                foreach (ChannelEndpointElement endpoint in client.Endpoints)
                {
                    // Keeps the address up to and including the slash before ws, e.g. an address
                    // ending in :8080/ws/svc keeps everything up to :8080/; without /ws, IndexOf
                    // is -1 and the result is an empty string.
                    int i = endpoint.Address.ToString().IndexOf("/ws");
                    strDnsUrl = endpoint.Address.ToString().Substring(0, i + 1);
                }
            }
            return strDnsUrl;
        }


        private bool DownloadUpdateFile(string fileName, DownLoadPacketInfo downLoadPacketInfo)
        {
            string url = downLoadPacketInfo.path;
            bool saveHUpdateLog = false;//下载是否成功

            WebClient client = new WebClient();

            //下载时生成的随机数，用于存放客户端的下载六
            string uid = MELREVIO.Server.Core.Common.Utils.Utils.GetGuid();

            int i = ServerInfo.ServerInstallPath.LastIndexOf("\\", StringComparison.Ordinal); //获取下载文件保存路径
            string serverPath = ServerInfo.ServerInstallPath.Substring(0, i) + "\\download\\" + uid + "\\";
            // Each download gets a fresh GUID folder under download, and packetPath is set on the
            // shared info object so that UnZipPacket finds the same folder.
            downLoadPacketInfo.packetPath = serverPath;
            if (!Directory.Exists(serverPath))
            {
                Directory.CreateDirectory(serverPath);
            }
            log.Info("下载的更新文件存放路径:" + serverPath);

            // Runs when the download completes, which can be after DownloadUpdateFile has
            // returned; saving, logging and extraction all happen here.
            client.DownloadDataCompleted += delegate(object sender, DownloadDataCompletedEventArgs e)
            {
                try
                {
                    string ph = Path.Combine(serverPath, fileName);

                    // e.Result throws when the download failed or was cancelled, which lands in
                    // the catch below and skips the log and the extraction.
                    Byte[] data = e.Result;
                    // The file is written under the URL's name, while UnZipPacket reads packetPath
                    // plus Constants.UPDATE_PACKET, so extraction finds the file only when the two
                    // names are the same.
                    System.IO.BinaryWriter w = new System.IO.BinaryWriter(new System.IO.FileStream(ph, System.IO.FileMode.OpenOrCreate));
                    w.Write(data);
                    w.Flush();
                    w.Close();


                    #region 更新上传日志

                    // FileName is relative (GUID folder plus package name); StartUpdateExe strips
                    // the extension from it to find the extracted folder.
                    THUpdateLog hotelUpdateLog = new THUpdateLog
                    {
                        SVersionNo = downLoadPacketInfo.s_version_no,
                        CVersionNo = downLoadPacketInfo.c_version_no,                        
                        //下载文件保存路径
                        FileName = uid + "\\" + Constants.UPDATE_PACKET,
                        CanUpdate = 1,
                        UpdateMode = (short)Convert.ToInt32(downLoadPacketInfo.update_mode),
                        VerSionDesCrip = downLoadPacketInfo.vesiondescrip
                    };
                    HotelService hotelService = new HotelService();
                    saveHUpdateLog = hotelService.SaveHUpdateLog(hotelUpdateLog);

                    #endregion
                }
                catch (Exception ex)
                {
                    log.Error(ex);
                    ServerInfo.UPDATE_STATE = 0;
                    saveHUpdateLog = false;
                }

                if (saveHUpdateLog)
                {
                    try
                    {
                        // Extraction errors are only logged; the saved update log stays in place.
                        UnZipPacket(downLoadPacketInfo);
                    }
                    catch (Exception ex)
                    {
                        log.Error(ex);
                    }
                }
                // Reset on every completion, success or failure, which ends the download
                // DownLoadPacket started.
                ServerInfo.UPDATE_STATE = 0;
                 
            };
            client.DownloadDataAsync(new Uri(url));

            // DownloadDataAsync returns without waiting, so this is the flag as it stands just
            // after the download has started.
            return saveHUpdateLog;
        }

      
    }
}
