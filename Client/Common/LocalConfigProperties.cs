/*
 * Reads per-machine settings from the client's appSettings. Each value is returned as a string,
 * with a fixed default when the key is missing. Callers parse the values themselves, such as copy
 * counts and "1"/"0" flags.
 */
using System.Configuration;

namespace Common
{
    /// <summary>
    /// 本机设置：从客户端配置文件 appSettings 读取（打印格式、打印机、读卡器、门锁等），
    /// 未配置时返回默认值
    /// </summary>
    public class LocalConfigProperties
    {
        private static string Get(string key, string defaultValue)
        {
            string value = ConfigurationManager.AppSettings[key];
            // A key present with an empty value is treated like an absent one, so an empty entry
            // cannot override a non-empty default such as "76" or "1".
            return string.IsNullOrEmpty(value) ? defaultValue : value;
        }

        /// <summary>单据格式：76、76_L、76_R、A4 1/3 …</summary>
        public static string GetLocalSettingListType() { return Get("ListType", "76"); }

        /// <summary>自定义单据格式：PrintTY、PrintBDHZ、PrintBTD …</summary>
        public static string GetLocalSettingCustomizedListType() { return Get("CustomizedListType", ""); }

        /// <summary>
        /// The printer name is empty when unset; picking a printer in that case is left to the
        /// caller.
        /// </summary>
        public static string GetLocalSettingListPrinter() { return Get("ListPrinter", ""); }

        /// <summary>
        /// Copy counts default to "1" and stay text, so a non-numeric entry reaches the caller
        /// unchanged.
        /// </summary>
        public static string GetLocalSettingListCopies() { return Get("ListCopies", "1"); }

        /// <summary>
        /// Bill and DesPoint printers follow the same pattern as the list printer: an empty name
        /// when unset, with copies defaulting to "1".
        /// </summary>
        public static string GetBillPrint() { return Get("BillPrinter", ""); }

        public static string GetBillCopies() { return Get("BillCopies", "1"); }

        public static string GetDesPointPrint() { return Get("DesPointPrinter", ""); }

        public static string GetDesPointCopies() { return Get("DesPointCopies", "1"); }

        /// <summary>门锁是否启用："1" 启用</summary>
        public static string GetLocalSettingLockerIsActived() { return Get("LockerIsActived", "0"); }

        /// <summary>
        /// Returns an empty string when unset; no port format is checked here.
        /// </summary>
        public static string GetLocalSettingLockerReaderCom() { return Get("LockerReaderCom", ""); }

        /// <summary>早餐券是否启用："1" 启用</summary>
        public static string GetLocalSettingBreakfastIsActived() { return Get("BreakfastIsActived", "0"); }

        /// <summary>是否使用会员卡读卡器："1" 使用</summary>
        public static string GetLocalSettingIsReaderMember() { return Get("IsReaderMember", "0"); }

        /// <summary>会员卡读卡器驱动名称</summary>
        public static string GetLocalSettingMemberReaderType() { return Get("MemberReaderType", ""); }

        /// <summary>身份证阅读器驱动名称</summary>
        public static string GetLocalSettingIdReaderType() { return Get("IdReaderType", ""); }

        /// <summary>自动刷新间隔（秒），空为默认</summary>
        public static string GetLocalSettingTime() { return Get("RefreshTime", ""); }
    }
}
