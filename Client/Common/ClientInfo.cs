/*
 * Exposes the version and application directory, read from Utils when first used.
 */
using System;

using Common.Utils;

namespace Common
{
    public class ClientInfo
    {
        public static Version CURRENTVERSION = Utils.Utils.CurrentVersion;
        public static string APPLICATIONDIRECTORY = Utils.Utils.CurrentApplicationDirectory;
    }
}
