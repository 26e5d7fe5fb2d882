/*
 * Answers housekeeping switches by reading system constants for the current user's hotel through
 * HotelConnect. Nothing is cached, so every call queries the service again.
 */
using System.Linq;
using Model.HotelService;
using Model.ServiceConnect;

namespace Common.Control
{
    /// <summary>
    /// 房务中心相关的全局参数（系统常量，值 "1" 为开启）
    /// </summary>
    public class HousekeepSetControl
    {
        /// <summary>房务中心</summary>
        private const string HousekeepingCenter = "FW-ZX";

        /// <summary>房务报查房 OK 后才能结账退房</summary>
        private const string CheckRoomBeforeCheckOut = "FW-CF";

        /// <summary>同一证件不能同时入住多个房间</summary>
        private const string SameCertOneRoom = "FW-TZ";

        /// <summary>
        /// 是否开启房务中心（房态上显示查房按钮）
        /// </summary>
        public static bool HousekeepingSet()
        {
            return IsOn(HousekeepingCenter);
        }

        /// <summary>
        /// 是否要求查房 OK 后才能退房
        /// </summary>
        public static bool SearchHouseSet()
        {
            // Needs both switches. If FW-CF is "1" but FW-ZX is not, the result is false.
            return IsOn(HousekeepingCenter) && IsOn(CheckRoomBeforeCheckOut);
        }

        /// <summary>
        /// 是否限制同一证件同时入住多个房间
        /// </summary>
        public static bool SameRoomControl()
        {
            return IsOn(SameCertOneRoom);
        }

        private static bool IsOn(string code)
        {
            // Only the first match is used. A missing constant, or any value other than "1" such
            // as "0" or null, counts as off.
            THSysConstant constant = HotelConnect.SearchHSysConstant(new THSysConstant { _code = code, _hotel_code = User.GetUser()._hotel_code }).FirstOrDefault();
            return constant != null && constant._first_value == "1";
        }
    }
}
