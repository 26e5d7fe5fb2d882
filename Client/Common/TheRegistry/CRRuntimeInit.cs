/*
 * Detects whether a report runtime is registered on this machine by looking for a Path value under
 * a fixed HKLM key. It also offers a helper that runs an executable through a hidden cmd.exe, and
 * another that blocks until the runtime appears. IsInstallCRRuntime is the single check and
 * LoopCheckIsInstall polls it, so a caller can start an installer with RunCmd and then wait on
 * LoopCheckIsInstall.
 */
using System;
using System.Linq;
using Microsoft.Win32;
using System.Security.AccessControl;
using System.Threading;
using System.Diagnostics;
using System.IO;

namespace Common.TheRegistry
{
    public class CRRuntimeInit
    {
        public bool IsInstallCRRuntime()
        {
            bool isInstalled = false;
            var is64BitOs = Environment.Is64BitOperatingSystem;

            string regPath = string.Empty;
            // On a 64-bit OS the key is read under Wow6432Node, where 32-bit registrations are
            // kept; otherwise the plain SOFTWARE path is used.
            if (is64BitOs)
                regPath = @"SOFTWARE\Wow6432Node\SAP BusinessObjects\Crystal Reports for .NET Framework 4.0\Crystal Reports";
            else
                regPath = @"SOFTWARE\SAP BusinessObjects\Crystal Reports for .NET Framework 4.0\Crystal Reports";

            RegistryKey rgKey;
            // Opened read-only, so no write access to HKLM is needed; a missing key returns null.
            rgKey =   Registry.LocalMachine.OpenSubKey(regPath, RegistryKeyPermissionCheck.ReadSubTree, RegistryRights.ReadKey);
            if (rgKey != null)
            {
                var arrNames = rgKey.GetValueNames();
                // Only the presence of a value named exactly Path counts; its data is never read,
                // and a key without that value reports not installed.
                if (arrNames.FirstOrDefault(x => x == "Path") != null)
                    isInstalled = true;
                else
                    isInstalled = false;
            }
            else
                isInstalled = false;

            return isInstalled;
        }

        #region CMD

        /// <summary>  
        /// 执行cmd命令  
        /// 多命令请使用批处理命令连接符：  
        /// <![CDATA[  
        /// &:同时执行两个命令  
        /// |:将上一个命令的输出,作为下一个命令的输入  
        /// &&：当&&前的命令成功时,才执行&&后的命令  
        /// ||：当||前的命令失败时,才执行||后的命令]]>  
        /// </summary>  
        /// <param name="cmdExe">指定应用程序的完整路径</param>  
        /// <param name="cmdStr">执行命令行参数</param>  
        /// <returns></returns>  
        public bool RunCmd(string cmdExe, string cmdStr)
        {
            bool result = false;
            try
            {
                using (Process myPro = new Process())
                {
                    //指定启动进程是调用的应用程序和命令行参数  
                    ProcessStartInfo psi = new ProcessStartInfo("cmd.exe");
                    psi.UseShellExecute = false;
                    psi.RedirectStandardInput = true;
                    psi.RedirectStandardOutput = true;
                    psi.RedirectStandardError = true;
                    psi.CreateNoWindow = true;
                    myPro.StartInfo = psi;
                    myPro.Start();
                    // Output and error are read asynchronously so the child cannot stall on a full
                    // pipe; no handlers are attached, so the lines read are dropped.
                    myPro.BeginOutputReadLine();
                    myPro.BeginErrorReadLine();
                    // The line typed into cmd is the quoted executable path, then the unquoted
                    // arguments, then &exit so cmd quits after the program; e.g. C:\a b\setup.exe
                    // with /s becomes "C:\a b\setup.exe" /s &exit.
                    string inputStr = string.Format(@"""{0}"" {1} {2}", cmdExe, cmdStr, "&exit");
                    //向cmd窗口发送输入信息  
                    myPro.StandardInput.WriteLine(inputStr);
                    myPro.StandardInput.AutoFlush = true;
                    // Waits with no timeout until cmd exits; true means only that cmd ran and
                    // exited, not that the program succeeded, and any exception yields false.
                    myPro.WaitForExit();
                    result = true;
                }
            }
            catch (Exception)
            {

            }
            return result;
        }


        public bool LoopCheckIsInstall()
        {
            // Checks every 500 ms on the calling thread and returns only once the key is found, so
            // it never returns false.
            while (true)
            {
                if (IsInstallCRRuntime())
                    return true;
                else
                    Thread.Sleep(500);
            }
        }

        #endregion
    }
}
