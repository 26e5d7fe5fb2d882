/*
 * Locates device driver DLLs under the application's base directory. For folder "IdReader" and
 * name "X", the path is BaseDirectory\IdReader\X\X.dll.
 */
using System;
using System.IO;

namespace Common.InterfaceFile
{
    /// <summary>
    /// 设备驱动位置：程序目录\&lt;folder&gt;\&lt;名称&gt;\&lt;名称&gt;.dll（门锁为 LockReader，名称为门锁接口代码）
    /// </summary>
    internal static class DeviceDriver
    {
        public static string GetPath(string folder, string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, folder, name ?? string.Empty, (name ?? string.Empty) + ".dll");
        }

        public static bool Exists(string folder, string name)
        {
            // A null or empty name counts as missing without touching the disk.
            return !string.IsNullOrEmpty(name) && File.Exists(GetPath(folder, name));
        }
    }
}
