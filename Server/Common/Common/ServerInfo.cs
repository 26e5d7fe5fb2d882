using System;
using System.Diagnostics;
using System.Reflection;

namespace MELREVIO.Server.Common
{
    /// <summary>Where the server runs from, its version and the state of a running self-update.</summary>
    public static class ServerInfo
    {
        /// <summary>1 while an update is being applied, otherwise 0.</summary>
        public static int UPDATE_STATE = 0;

        /// <summary>The server's version (the version of the started program).</summary>
        public static Version CURRENTVERSION
        {
            get { return (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Version; }
        }

        /// <summary>The folder of the server program, without a trailing separator.</summary>
        public static string APPLICATIONDIRECTORY
        {
            get { return AppDomain.CurrentDomain.BaseDirectory.TrimEnd('\\', '/'); }
        }

        /// <summary>
        /// The server program's folder with a closing backslash, as the update and download code takes it: it cuts
        /// the path at its last backslash or appends backslashed parts (here Mono's MONO_IOMAP=all reads them as "/").
        /// </summary>
        public static string ServerInstallPath
        {
            get { return APPLICATIONDIRECTORY + "\\"; }
        }

        /// <summary>The server program's file name, which the updater starts again.</summary>
        public static string CallExeName
        {
            get { return Process.GetCurrentProcess().MainModule.ModuleName; }
        }
    }
}
