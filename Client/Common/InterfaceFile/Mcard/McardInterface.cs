/*
 * Reads and writes member cards through a reader driver picked by this machine's reader-type
 * setting. ReadCard and MakeCard both go through Call, which loads the driver and invokes the
 * named method. Load errors and driver errors come back the same way, as the result text.
 */
namespace Common.InterfaceFile.Mcard
{
    /// <summary>
    /// 会员卡读写器：驱动为 McardReader\&lt;读卡器类型&gt;\&lt;读卡器类型&gt;.dll，读卡器类型取自本机设置。
    /// 驱动方法 ReadCard(object[] 卡号) 与 MakeCard(object[] 卡号) 返回 "Success" 或错误说明。
    /// </summary>
    public class McardInterface
    {
        private const string Folder = "McardReader";

        /// <summary>
        /// 读卡器驱动是否存在
        /// </summary>
        public static bool FileExists()
        {
            return DeviceDriver.Exists(Folder, LocalConfigProperties.GetLocalSettingMemberReaderType());
        }

        /// <summary>
        /// 读会员卡号；result 为 "Success" 或错误说明
        /// </summary>
        public static string ReadCard(out string result)
        {
            object[] parameters = { string.Empty };
            // The card number is read from parameters[0] after the call. Any result other than
            // "Success", including a failed load, gives null.
            result = Call("ReadCard", parameters);
            return result == "Success" ? parameters[0] as string : null;
        }

        /// <summary>
        /// 把卡号写入会员卡；result 为 "Success" 或错误说明
        /// </summary>
        public static void MakeCard(ref string result, string cardNo)
        {
            result = Call("MakeCard", new object[] { cardNo });
        }

        private static string Call(string method, object[] parameters)
        {
            // A new proxy loads the driver on every call, so nothing is kept between a read and a
            // write.
            ProxyObject proxy = new ProxyObject();
            string result = proxy.LoadAssembly(DeviceDriver.GetPath(Folder, LocalConfigProperties.GetLocalSettingMemberReaderType()));
            // If the load fails, its message is returned and the driver method is never invoked.
            if (result != "Success")
            {
                return result;
            }
            return proxy.Invoke(method, parameters);
        }
    }
}
