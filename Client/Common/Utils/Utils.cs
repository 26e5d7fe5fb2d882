/*
 * Reports the running client's assembly version and the base directory of the current application
 * domain.
 */
using System;
using System.Reflection;

namespace Common.Utils
{
    /// <summary>
    /// 客户端程序信息
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 客户端程序版本
        /// </summary>
        public static Version CurrentVersion
        {
            get
            {
                // GetEntryAssembly can return null, for example under an unmanaged host, so the
                // assembly that holds this class is used instead.
                Assembly assembly = Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly();
                return assembly.GetName().Version;
            }
        }

        /// <summary>
        /// 客户端程序所在目录
        /// </summary>
        public static string CurrentApplicationDirectory
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }
    }
}
