using System.Configuration;

namespace Common.Control
{
    /// <summary>
    /// 会员数据来源
    /// </summary>
    public class ThirdMember
    {
        /// <summary>
        /// 是否使用第三方会员系统（客户端配置 appSettings 的 ThirdMember 为 "1"）；否则使用本系统会员
        /// </summary>
        public static bool SetThirdMember()
        {
            return ConfigurationManager.AppSettings["ThirdMember"] == "1";
        }
    }
}
