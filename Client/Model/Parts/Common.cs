using System.Collections.ObjectModel;
using Model.Common;

namespace Model.UserService
{
    /// <summary>The login user as the user service names it; the same record as Model.HotelService.THUser.</summary>
    public class THUser : Model.HotelService.THUser
    {
    }

    /// <summary>The hotel as the user service names it; the same record as Model.HotelService.THHotel.</summary>
    public class THHotel : Model.HotelService.THHotel
    {
    }

    public partial class THRolePerm
    {
        public static explicit operator THRolePerm(Model.HotelService.THRolePerm rolePerm)
        {
            return rolePerm == null ? null : (THRolePerm)ResolveHashTable.ConvertModel(rolePerm, new THRolePerm());
        }

        public static explicit operator Model.HotelService.THRolePerm(THRolePerm rolePerm)
        {
            return rolePerm == null ? null : (Model.HotelService.THRolePerm)ResolveHashTable.ConvertModel(rolePerm, new Model.HotelService.THRolePerm());
        }
    }

    public partial class THLink
    {
        public static explicit operator THLink(Model.HotelService.THLink link)
        {
            return link == null ? null : (THLink)ResolveHashTable.ConvertModel(link, new THLink());
        }

        public static explicit operator Model.HotelService.THLink(THLink link)
        {
            return link == null ? null : (Model.HotelService.THLink)ResolveHashTable.ConvertModel(link, new Model.HotelService.THLink());
        }
    }
}

namespace Model.HotelService
{
    /// <summary>What the room-status navigation system is told about (sent by member name).</summary>
    public enum NaviGationSystemTypeEnum
    {
        客房状态,
        doorlock,
        CloseLamps
    }
}

namespace Model.ServiceConnect
{
    public static partial class HotelConnect
    {
        /// <summary>RequestNaviGationSystem with the kind of notice named by the client enum.</summary>
        public static bool RequestNaviGationSystem(string hotelcode, string roomno, string cardno, Model.HotelService.NaviGationSystemTypeEnum type, string method)
        {
            return RequestNaviGationSystem(hotelcode, roomno, cardno, type.ToString(), method);
        }
    }
}

namespace Model.ServiceConnect
{
    public static partial class HotelConnect
    {
        /// <summary>SearchHHotelPage with the user service reference's paging state (Common's hotel picker).</summary>
        public static ObservableCollection<Model.HotelService.THHotel> SearchHHotelPage(Model.HotelService.THHotel hHotel, ref Model.UserService.PageUtil pageUtil)
        {
            Model.RoomModels.PageUtil pageUtilWire = Conv.To<Model.RoomModels.PageUtil>(pageUtil);
            var result = SearchHHotelPage(hHotel, ref pageUtilWire);
            pageUtil = Conv.To<Model.UserService.PageUtil>(pageUtilWire);
            return result;
        }
    }
}

namespace Model.RoomModels
{
    /// <summary>
    /// 门锁制卡的一条房间数据
    /// </summary>
    public class DoorLockModel
    {
        /// <summary>
        /// 房间（含门锁参数）
        /// </summary>
        public Model.RoomService.TRRoom TrRoom { get; set; }

        public System.DateTime? CheckInTime { get; set; }

        public System.DateTime? DueCheckOutTime { get; set; }

        /// <summary>
        /// 发卡器串口
        /// </summary>
        public string Port { get; set; }

        /// <summary>
        /// 本次已发卡
        /// </summary>
        public bool IssueCardFlag { get; set; }

        /// <summary>
        /// 本次已清卡
        /// </summary>
        public bool ClearCardFlag { get; set; }
    }
}
