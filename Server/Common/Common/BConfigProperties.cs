using System;
using System.Collections;
using System.IO;

namespace MELREVIO.Server.Common
{
    /// <summary>The web-service ports of the "B" server, read from <see cref="Constants.BConfigName"/> next to the executable.</summary>
    public static class BConfigProperties
    {
        public static string GetWebServicePort()
        {
            return Read("WebService.Port");
        }

        public static string GetWebServiceTcpPort()
        {
            return Read("WebService.TcpPort");
        }

        private static string Read(string key)
        {
            Hashtable values = ConfigUtil.GetKeyValueByXmlDoc(ConfigUtil.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Constants.BConfigName)));
            return values[key] as string;
        }
    }
}
