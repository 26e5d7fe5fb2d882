using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MELREVIO.Server.Models;
using MELREVIO.Server.Models.Depot;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.Models.Hotel.Bussinesstype;
using MELREVIO.Server.Models.Market;
using MELREVIO.Server.Models.Member;
using MELREVIO.Server.Models.Room;
using MELREVIO.Server.Models.Sms;
using MELREVIO.Server.Models.User;
using MELREVIO.Server.Models.Utils;

namespace MELREVIO.Server.Business.User
{
    public partial interface IUReserveBusiness
    {
        List<Hashtable> QueryUReserveAndRoom(Hashtable obj, PageUtil pageUtil);
        List<Hashtable> QueryUReservePage(TUReserve obj, PageUtil pageUtil);
        List<Hashtable> QueryUReservePage_ww(TUReserve obj, PageUtil pageUtil);
        List<TUReserve> SearchUReservePage(TUReserve obj, PageUtil pageUtil);
        bool SaveUReserve_third(TUReserve obj);
        bool UpdateUReserve_wd(TUReserve obj);
        List<Hashtable> SelectDestineRoomAmount(Hashtable obj);
        List<Hashtable> SelectReserveByReserveRoom(TUReserve obj);
    }

    public partial interface IUReserveRoomBusiness
    {
        List<Hashtable> QueryReserveRoomInfo(TUReserveRoom obj);
        List<TUReserveRoom> QueryUReserveRoomJob(TUReserveRoom obj);
        List<TUReserveRoom> QueryUReserveRoomRetunObject(TUReserveRoom obj);
        List<Hashtable> SearchUReserveRoom_day(TUReserveRoom obj);
        List<Hashtable> SelectDestineRoom(TUReserve obj, string orderNos);
        List<Hashtable> SelectDestineRoomInfo(Hashtable obj, PageUtil pageUtil);
    }
}

namespace MELREVIO.Server.Business.User.Impl
{
    public partial class UReserveBusiness
    {
        /// <summary>
        /// Reservations matching the example, arriving from InTime to InTime1 (both ends included), holding a room of the room type
        /// given as StandardType (the advanced search's room type), newest first.
        /// </summary>
        public List<Hashtable> QueryUReservePage(TUReserve obj, PageUtil pageUtil)
        {
            var q = new SqlText("select * from t_u_reserve where 1=1").Example(AreaDb.Without(obj, "in_time", "in_time1", "standard_type"))
                .And("in_time >= {0}", obj.InTime)
                .And("in_time <= {0}", obj.InTime1)
                .And("exists (select 1 from t_u_reserve_room rr where rr.main_order_no = t_u_reserve.order_no and rr.roomtype_code = {0})", obj.StandardType);
            return AreaDb.Rows(q.OrderBy("id desc"), pageUtil);
        }

        public List<Hashtable> QueryUReservePage_ww(TUReserve obj, PageUtil pageUtil)
        {
            return AreaDb.FindRows(obj, pageUtil, "id desc");
        }

        /// <summary>Reservations matching the example; InTime matches the arrival day.</summary>
        public List<TUReserve> SearchUReservePage(TUReserve obj, PageUtil pageUtil)
        {
            var q = new SqlText("select * from t_u_reserve where 1=1").Example(AreaDb.Without(obj, "in_time"))
                .And("date(in_time) = date({0})", obj.InTime);
            return AreaDb.List<TUReserve>(q.OrderBy("id desc"), pageUtil);
        }

        /// <summary>
        /// Reservations (filter keyed by TUReserve property names) that have a reserved room in the
        /// state given as RoomState, newest first.
        /// </summary>
        public List<Hashtable> QueryUReserveAndRoom(Hashtable obj, PageUtil pageUtil)
        {
            var reserve = AreaDb.FromHashtable<TUReserve>(obj);
            var q = new SqlText("select r.* from t_u_reserve r where 1=1").Example(reserve, "r");
            object state = obj == null ? null : obj["RoomState"];
            if (AreaDb.IsSet(state))
                q.Add("and exists (select 1 from t_u_reserve_room rr where rr.main_order_no = r.order_no and rr.state = {0})", Convert.ToString(state));
            return AreaDb.Rows(q.OrderBy("r.id desc"), pageUtil);
        }

        /// <summary>A reservation taken from a channel.</summary>
        public bool SaveUReserve_third(TUReserve obj)
        {
            return AreaDb.Insert(obj);
        }

        /// <summary>Writes a channel's change to the reservation named by its order number.</summary>
        public bool UpdateUReserve_wd(TUReserve obj)
        {
            return AreaDb.UpdateWhere(obj, "order_no", "!hotelcode");
        }

        /// <summary>Rooms reserved per room type (roomtype_code, amount) for reservations in the given state and ranges.</summary>
        public List<Hashtable> SelectDestineRoomAmount(Hashtable obj)
        {
            var reserve = AreaDb.FromHashtable<TUReserve>(obj);
            var q = new SqlText("select rr.roomtype_code, rr.roomtype_code as room_type_code, count(*) as amount"
                    + " from t_u_reserve_room rr join t_u_reserve r on r.order_no = rr.main_order_no where 1=1")
                .Example(reserve, "r")
                .Add("group by rr.roomtype_code");
            return AreaDb.Rows(q);
        }

        /// <summary>
        /// Reserved rooms joined with their reservation (reservation columns win where names clash), with the room's
        /// room_no, also under the key 3, the booked nights from start_time (arrival date) to end_time (departure date), the
        /// guarantee type (guarantee_type) and the room type's title.
        /// </summary>
        public List<Hashtable> SelectReserveByReserveRoom(TUReserve obj)
        {
            var q = new SqlText("select rr.*, r.*, rm.room_no, date(r.in_time) as start_time, date(r.out_time) as end_time, r.guarantee_tpye as guarantee_type, rt.room_type_title"
                    + " from t_u_reserve r join t_u_reserve_room rr on rr.main_order_no = r.order_no"
                    + " left join t_r_room rm on rm.room_code = rr.room_code and rm.hotel_code = r.hotelcode"
                    + " left join t_r_room_type rt on rt.room_type_code = rr.roomtype_code and rt.hotel_code = r.hotelcode where 1=1")
                .Example(obj, "r").OrderBy("r.id desc");
            var rows = AreaDb.Rows(q);
            rows.ForEach(row => row[3] = Convert.ToString(row["room_no"]));
            return rows;
        }
    }

    public partial class UReserveRoomBusiness
    {
        /// <summary>Reserved rooms with the reservation's columns (market_type, guest, dates).</summary>
        public List<Hashtable> QueryReserveRoomInfo(TUReserveRoom obj)
        {
            var q = new SqlText("select r.*, rr.* from t_u_reserve_room rr left join t_u_reserve r on r.order_no = rr.main_order_no where 1=1")
                .Example(obj, "rr").OrderBy("rr.id");
            return AreaDb.Rows(q);
        }

        public List<TUReserveRoom> QueryUReserveRoomJob(TUReserveRoom obj)
        {
            return AreaDb.Find(obj);
        }

        public List<TUReserveRoom> QueryUReserveRoomRetunObject(TUReserveRoom obj)
        {
            return AreaDb.Find(obj);
        }

        /// <summary>Rooms assigned to reservations arriving today and not yet checked in (keyed by room_code by the callers).</summary>
        public List<Hashtable> SearchUReserveRoom_day(TUReserveRoom obj)
        {
            var q = new SqlText("select rr.*, r.in_time, r.out_time, r.name as reserve_name from t_u_reserve_room rr join t_u_reserve r on r.order_no = rr.main_order_no"
                    + " where rr.room_code is not null and rr.room_code <> '' and r.state = '0' and rr.state in ('0','2','3') and date(r.in_time) <= curdate()")
                .Example(obj, "rr").OrderBy("rr.id");
            return AreaDb.Rows(q);
        }

        /// <summary>
        /// Reserved rooms of open reservations with the stay they occupy: in_time/out_time and
        /// InTime (arrival date), ExitTime (leaving date), ItemRoomNumber (the row's rooms),
        /// Checkin (those of them checked in, state 2 in house or 3 left), room_type_code/RoomTypeCode,
        /// RoomStat, the room's room_no and its type's room_type_title, plus the room row's own columns.
        /// </summary>
        public List<Hashtable> SelectDestineRoom(TUReserve obj, string orderNos)
        {
            var q = new SqlText("select rr.*, r.in_time, r.out_time, date(r.in_time) as InTime, date(r.out_time) as ExitTime, rr.amount as ItemRoomNumber,"
                    + " if(rr.state in ('2', '3'), rr.amount, 0) as Checkin, rr.roomtype_code as RoomTypeCode, rr.roomtype_code as room_type_code,"
                    + " rm.room_no, rt.room_type_title from t_u_reserve_room rr join t_u_reserve r on r.order_no = rr.main_order_no"
                    + " left join t_r_room rm on rm.room_code = rr.room_code and rm.hotel_code = rr.hotelcode"
                    + " left join t_r_room_type rt on rt.room_type_code = rr.roomtype_code and rt.hotel_code = rr.hotelcode where 1=1")
                .And("r.state = {0}", obj.State)
                .And("r.hotelcode = {0}", obj.Hotelcode)
                .And("r.order_no = {0}", obj.OrderNo)
                .In("r.order_no", orderNos);
            var inTime = AreaDb.Get<DateTime?>(obj, "in_time");
            if (inTime.HasValue && inTime.Value > DateTime.MinValue)
                q.Add("and date(r.in_time) <= {0} and date(r.out_time) >= curdate()", inTime.Value.Date);
            var rows = AreaDb.Rows(q.OrderBy("rr.id"));
            foreach (var row in rows)
                row["RoomStat"] = RoomStat(Convert.ToString(row["state"]));
            return rows;
        }

        private static string RoomStat(string state)
        {
            switch (state)
            {
                case "1": return "已取消";
                case "2": return "已排房";
                case "3": return "已预订";
                case "4": return "已入住";
                case "5": return "房已退";
                default: return "未排房";
            }
        }

        /// <summary>Reserved rooms with their reservation, paged: filter keyed by TUReserveRoom property names, and the booked-room
        /// list's arrival range (InTime1 up to InTime2), booker, mobile, room, group name and batch.</summary>
        public List<Hashtable> SelectDestineRoomInfo(Hashtable obj, PageUtil pageUtil)
        {
            var room = AreaDb.FromHashtable<TUReserveRoom>(obj);
            obj = obj ?? new Hashtable();
            var q = new SqlText("select r.*, rr.* from t_u_reserve_room rr join t_u_reserve r on r.order_no = rr.main_order_no where 1=1")
                .Example(room, "rr")
                .And("r.in_time >= {0}", obj["InTime1"])
                .And("r.in_time < {0}", obj["InTime2"])
                .And("r.name = {0}", obj["Name"])
                .And("r.mobile = {0}", obj["Mobile"])
                .And("rr.room_code = {0}", obj["RoomNo"])
                .And("r.groupname = {0}", obj["Groupname"])
                .And("r.batch_no = {0}", obj["BatchNo"])
                .OrderBy("rr.id desc");
            return AreaDb.Rows(q, pageUtil);
        }
    }
}
