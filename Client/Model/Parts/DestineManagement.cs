using System.Collections.Generic;
using Model.ServiceConnect;

namespace Model.UserService
{
    /// <summary>Client-side display members of a booking (booking board and order search).</summary>
    public partial class TUReserve
    {
        /// <summary>Whether the booking's row actions are enabled on the board.</summary>
        public bool _isenablepf { get; set; }

        /// <summary>How the booking was made, as the board shows it (personal, team, online …).</summary>
        public string _reserverMode { get; set; }

        /// <summary>预订方式: the channel the booking came through (本地预订, 中央预订 …).</summary>
        public string _order_method
        {
            get { return _channel; }
            set { _channel = value; }
        }
    }

    /// <summary>Order states sent to the channel auditing operation (UserConnect.AlneRiaOrderAuditing), by their wire names.</summary>
    public static class Orderstatus
    {
        public const string 接单 = "Confirmed";
        public const string NoShow = "NoShow";
        public const string 取消 = "Cancelled";
    }
}

namespace Model.UserModels
{
    public partial class CheckInStandard
    {
        /// <summary>The room the standard was chosen for (booking rows copy it to each new row).</summary>
        public string RoomCode { get; set; }

        /// <summary>The standard's full price for that room.</summary>
        public decimal? FullPrice { get; set; }
    }

    public partial class DataPage<T>
    {
        /// <summary>The same page as the paged-query result type the Connect methods return.</summary>
        public static implicit operator DataPage<T>(Model.RoomModels.DataPage<T> page)
        {
            if (page == null)
            {
                return null;
            }
            return new DataPage<T> { List = page.List, PageUtil = page.PageUtil, PageUtilAcc = page.PageUtilAcc };
        }
    }
}

namespace Model.RoomModels
{
    public partial class PageUtil
    {
        /// <summary>The user service reference's paging state, as the paged Connect methods take it.</summary>
        public static implicit operator PageUtil(Model.UserService.PageUtil pageUtil)
        {
            return pageUtil == null ? null : new PageUtil { _pageIndex = pageUtil._pageIndex, _pagesize = pageUtil._pagesize };
        }
    }
}

namespace Model.ServiceConnect
{
    public static partial class UserConnect
    {
        /// <summary>One page of bookings (QueryUReservePage) without its room rows.</summary>
        public static Model.RoomModels.DataPage<Model.UserModels.DestineManagementBusModel> QueryUReservePage(Model.UserService.TUReserve uReserve, Model.RoomModels.PageUtil pageUtil)
        {
            Dictionary<object, object>[] u_roomlist;
            return QueryUReservePage(uReserve, pageUtil, out u_roomlist);
        }

        /// <summary>QueryUMember with the member model the member service's callers build.</summary>
        public static System.Collections.ObjectModel.ObservableCollection<Model.UserModels.MemberClient> QueryUMember(Model.MemberService.TUMember uMember)
        {
            return QueryUMember(Conv.To<Model.UserService.TUMember>(uMember));
        }
    }
}

namespace Model.UserModels
{
    /// <summary>A booking row of the board and the order search: the server sends the booking's columns flat.</summary>
    public partial class DestineManagementBusModel : Model.ServiceConnect.IRowModel
    {
        public void FillFromRow(System.Collections.IDictionary row)
        {
            if (_Reserve == null)
            {
                _Reserve = (Model.UserService.TUReserve)Model.ServiceConnect.Conv.FromRow(row, typeof(Model.UserService.TUReserve));
            }
            // The booking's deposit, as the order search's query sends it.
            Reservation = Reservation ?? Model.ServiceConnect.Conv.To<decimal?>(row["resevation"]);
        }
    }
}


namespace Model.UserService
{
    /// <summary>A booked-room row (SelectDestineRoom, the order search's room rows): the room's columns flat, with its booking's in_time/out_time and the room's room_no.</summary>
    public partial class ResserveRoomModel : Model.ServiceConnect.IRowModel
    {
        public void FillFromRow(System.Collections.IDictionary row)
        {
            _ReserveRoom = (TUReserveRoom)Model.ServiceConnect.Conv.FromRow(row, typeof(TUReserveRoom));
            _SelectrRoomType._room_type_code = _ReserveRoom._roomtype_code;
            _RoomNumber = Model.ServiceConnect.Conv.To<string>(row["room_no"]);
            _in_time = Model.ServiceConnect.Conv.To<System.DateTime?>(row["in_time"]);
            _out_time = Model.ServiceConnect.Conv.To<System.DateTime?>(row["out_time"]);
        }
    }

    /// <summary>A row of the booked-rooms list (SelectDestineRoomInfo, QueryReserveRoomInfo): the room's and its booking's columns flat, the room's where the names clash.</summary>
    public partial class DestineRoomModel : Model.ServiceConnect.IRowModel
    {
        public void FillFromRow(System.Collections.IDictionary row)
        {
            _ReserveRoom = (TUReserveRoom)Model.ServiceConnect.Conv.FromRow(row, typeof(TUReserveRoom));
            _Reserve = (TUReserve)Model.ServiceConnect.Conv.FromRow(row, typeof(TUReserve));
            _Reserve._order_no = _ReserveRoom._main_order_no;
        }
    }
}
