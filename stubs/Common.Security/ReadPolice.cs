// Stands in for the police-system readers (the guest registers of the local police interfaces, outside systems):
// the interface is switched on only by the client's settings, and the stand-ins return no guest.
using System.Configuration;
using System.Data;

namespace Common
{
    /// <summary>公安接口设置</summary>
    public class Security
    {
        /// <summary>公安接口是否开启</summary>
        public bool IsCheck { get; set; }

        /// <summary>公安接口类型（达因公安接口、浙江金铖接口 …）</summary>
        public string SelectSecurityType { get; set; }
    }

    /// <summary>公安系统数据库</summary>
    public static class ReadPoliceAccess
    {
        /// <summary>本机的公安接口设置（appSettings PoliceIsCheck = "1", PoliceSecurityType）</summary>
        public static Security getSecurity()
        {
            return new Security
            {
                IsCheck = ConfigurationManager.AppSettings["PoliceIsCheck"] == "1",
                SelectSecurityType = ConfigurationManager.AppSettings["PoliceSecurityType"] ?? string.Empty
            };
        }

        /// <summary>公安系统登记的该房间客人（列 xm, xb, sfzh, csrq, zz）</summary>
        public static DataSet GetGuestInfo(string roomNo, Security security)
        {
            DataSet ds = new DataSet();
            ds.Tables.Add(new DataTable());
            return ds;
        }
    }

    /// <summary>公安系统共享文件</summary>
    public static class ReadPoliceFileShare
    {
        /// <summary>该房间客人："姓名,性别,证件类型,证件号码,生日,地址,发证机构"；无则空串</summary>
        public static string GetGuestByRoomId(string roomNo)
        {
            return string.Empty;
        }
    }
}
