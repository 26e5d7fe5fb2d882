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
using MELREVIO.Server.Business.Room;

namespace MELREVIO.Server.Business.Room
{
    public partial interface IRRoomBusiness
    {
        List<TRLockRecord> SearchTRLockRecord(TRLockRecord obj);
        bool SavaTRLockRecord(TRLockRecord obj);
        bool UpdateTRLockRecord(TRLockRecord obj);
        bool DeleteTRLockRecord(TRLockRecord obj);
        List<TRGlobalLockPara> SearchTRGlobalLockPara(TRGlobalLockPara obj);
        bool SaveTRGlobalLockPara(TRGlobalLockPara obj);
        bool UpdateTRGlobalLockPara(TRGlobalLockPara obj);
        bool DeleteTRGlobalLockPara(TRGlobalLockPara obj);
        List<Hashtable> QueryRoomOrder(TRRoom obj);
        List<Hashtable> QueryRoomOrderInfo(TRRoom obj);
        List<Hashtable> QueryRoomReserveInfo(TRRoom obj);
        List<Hashtable> QueryRoomManageInfoPage(TRRoom obj, PageUtil pageUtil);
        List<Hashtable> GetLianFangBalance(string hotelCode);
        List<Hashtable> GetExclusionRoomType(string hotelCode);
        TRRoom SelectTRRoomList(TRRoom obj);
        bool UpdateRRoom_code(TRRoom obj);
        bool UpdateRoomLock(TRRoom obj);
        bool UpdateAllRoomLockCol(TRRoom obj);
    }
}

namespace MELREVIO.Server.Business.Room.Impl
{
    public partial class RRoomBusiness
    {
        public List<TRLockRecord> SearchTRLockRecord(TRLockRecord obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SavaTRLockRecord(TRLockRecord obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateTRLockRecord(TRLockRecord obj)
        {
            return AreaDb.Update(obj, "card_data", "room_code", "room_no", "hotel_code");
        }

        public bool DeleteTRLockRecord(TRLockRecord obj)
        {
            return AreaDb.Delete(obj);
        }

        public List<TRGlobalLockPara> SearchTRGlobalLockPara(TRGlobalLockPara obj)
        {
            return AreaDb.Find(obj);
        }

        public bool SaveTRGlobalLockPara(TRGlobalLockPara obj)
        {
            return AreaDb.Insert(obj);
        }

        public bool UpdateTRGlobalLockPara(TRGlobalLockPara obj)
        {
            return AreaDb.Update(obj, "hotel_code");
        }

        public bool DeleteTRGlobalLockPara(TRGlobalLockPara obj)
        {
            return AreaDb.Delete(obj);
        }

        /// <summary>Money paid in for an order or a group minus what was charged (deposits and receipts less refunds and charges).</summary>
        internal const string BalanceSum =
            "sum(case when a.business_type like 'YW-JS-YJ%' or a.business_type like 'YW-JS-SK%' then a.money"
            + " when a.business_type like 'YW-JS-TK%' or a.business_type like 'YW-SR%' then -a.money else 0 end)";

        /// <summary>
        /// Rooms of the board with the stay in each: the room's columns and its type's title, and for an occupied room its
        /// order (order_no, order_type, order_source, third_order_no, market_type, standard_type, room_manage_state/remark,
        /// due_check_out_time '1' when it is due out by today, name: '' for a vacant room), relation (rela_code, group_mark), the
        /// guest's sex and the order's balance yu_e.
        /// </summary>
        public List<Hashtable> QueryRoomOrder(TRRoom obj)
        {
            var q = new SqlText("select r.*, t.room_type_title, o.order_no, o.order_type, o.order_source, o.third_order_no, o.market_type, o.standard_type,"
                    + " coalesce(o.name, '') as name, o.check_in_time, case when date(o.due_check_out_time) <= curdate() then '1' else '0' end as due_check_out_time,"
                    + " o.room_manage_state, o.room_manage_remark, o.archives_no, rl.rela_code, rl.group_mark, rl.main_mark, g.sex,"
                    + " (select " + BalanceSum + " from t_h_accounts a where a.no = o.order_no) as yu_e"
                    + " from t_r_room r"
                    + " left join t_r_room_type t on t.room_type_code = r.room_type_code and t.hotel_code = r.hotel_code"
                    + " left join t_u_order o on o.room_code = r.room_code and o.hotelcode = r.hotel_code"
                    + " left join t_u_order_rela rl on rl.order_no = o.order_no"
                    + " left join t_u_guest g on g.archives_no = o.archives_no"
                    + " where 1=1")
                .Example(obj, "r").OrderBy("r.room_no");
            return AreaDb.Rows(q);
        }

        /// <summary>
        /// The room asked for with its stay (the order named by OrderNo, else the one in the room) as the room panel shows it:
        /// the room's columns, the order's, the room type's title, the relation, the guest's sex ('' when unknown), the names of
        /// the standard, unit, agent and price event, what the stay was charged (ff room fees, xf other charges) and its balance
        /// (yu_e, yu_e_state).
        /// </summary>
        public List<Hashtable> QueryRoomOrderInfo(TRRoom obj)
        {
            var q = new SqlText("select r.*, o.order_no, o.name, o.price, o.days, o.check_in_time, o.due_check_out_time, o.is_handprice, o.market_type,"
                    + " o.standard_type, o.standard, o.medi_code, o.member_acc_no, o.unit_acc_no, o.activity_code, o.archives_no,"
                    + " rl.rela_code, rl.group_mark, rl.main_mark, coalesce(g.sex, '') as sex, t.room_type_title,"
                    + " (select s.standard_name from t_h_standard s where s.standard_code = o.standard and s.hotel_code = o.hotelcode limit 1) as standard_name,"
                    + " (select u.name from t_u_protocol_unit u where u.archives_no = o.unit_acc_no limit 1) as pu_name,"
                    + " (select m.medi_name from t_u_medi m where m.medi_code = o.medi_code limit 1) as medi_name,"
                    + " (select e.event_name from t_h_event_main e where e.event_code = o.activity_code limit 1) as event_name,"
                    + " (select sum(a.money) from t_h_accounts a where a.no = o.order_no and a.business_type like 'YW-SR-FF%') as ff,"
                    + " (select sum(a.money) from t_h_accounts a where a.no = o.order_no and a.business_type like 'YW-SR%' and a.business_type not like 'YW-SR-FF%') as xf,"
                    + " (select " + BalanceSum + " from t_h_accounts a where a.no = o.order_no) as yu_e,"
                    + " (select " + BalanceSum + " from t_h_accounts a where a.no = o.order_no) as yu_e_state"
                    + " from t_r_room r"
                    + " left join t_u_order o on o.room_code = r.room_code and o.hotelcode = r.hotel_code"
                    + " left join t_u_order_rela rl on rl.order_no = o.order_no"
                    + " left join t_u_guest g on g.archives_no = o.archives_no"
                    + " left join t_r_room_type t on t.room_type_code = r.room_type_code and t.hotel_code = r.hotel_code"
                    + " where 1=1")
                .Example(AreaDb.Without(obj, "order_no"), "r")
                .And("o.order_no = {0}", obj.OrderNo).OrderBy("r.room_no");
            return AreaDb.Rows(q);
        }

        /// <summary>Reservations holding the room (reserved-room rows with their reservation).</summary>
        public List<Hashtable> QueryRoomReserveInfo(TRRoom obj)
        {
            var q = new SqlText("select r.*, rr.* from t_u_reserve_room rr join t_u_reserve r on r.order_no = rr.main_order_no"
                    + " where r.state = '0' and rr.state in ('0','2','3')")
                .And("rr.room_code = {0}", obj.RoomCode)
                .And("rr.hotelcode = {0}", obj.HotelCode)
                .OrderBy("r.in_time");
            return AreaDb.Rows(q);
        }

        /// <summary>Rooms with their type's and building's names, paged.</summary>
        public List<Hashtable> QueryRoomManageInfoPage(TRRoom obj, PageUtil pageUtil)
        {
            var q = new SqlText("select t.room_type_title, b.title as building_title, r.* from t_r_room r"
                    + " left join t_r_room_type t on t.room_type_code = r.room_type_code and t.hotel_code = r.hotel_code"
                    + " left join t_r_building b on b.code = r.building and b.hotel_code = r.hotel_code where 1=1")
                .Example(obj, "r").OrderBy("r.room_no");
            return AreaDb.Rows(q, pageUtil);
        }

        /// <summary>Balance yue of each joined-room (or team) group in house, by rela_code.</summary>
        public List<Hashtable> GetLianFangBalance(string hotelCode)
        {
            var q = new SqlText("select rl.rela_code, (select " + BalanceSum + " from t_h_accounts a where a.no in"
                    + " (select x.order_no from t_u_order_rela x where x.rela_code = rl.rela_code) or a.rela_code = rl.rela_code) as yue"
                    + " from t_u_order_rela rl where rl.group_mark in ('1','2')")
                .And("rl.hotelcode = {0}", hotelCode)
                .Add("group by rl.rela_code");
            return AreaDb.Rows(q);
        }

        /// <summary>Rooms that can be sold now: vacant clean and not locked.</summary>
        public List<Hashtable> GetExclusionRoomType(string hotelCode)
        {
            var q = new SqlText("select r.* from t_r_room r where r.room_state_code = 'VC' and (r.lock_room is null or r.lock_room <> 1)")
                .And("r.hotel_code = {0}", hotelCode).OrderBy("r.room_no");
            return AreaDb.Rows(q);
        }

        public TRRoom SelectTRRoomList(TRRoom obj)
        {
            return AreaDb.Find(obj).FirstOrDefault();
        }

        /// <summary>Writes the set fields to the room named by its room code.</summary>
        public bool UpdateRRoom_code(TRRoom obj)
        {
            return AreaDb.UpdateWhere(obj, "room_code", "hotel_code");
        }

        /// <summary>Locks or unlocks the room named by its id, else by its room code.</summary>
        public bool UpdateRoomLock(TRRoom obj)
        {
            return AreaDb.Update(obj, "room_code", "hotel_code");
        }

        /// <summary>Sets the lock fields given on every room of the hotel.</summary>
        public bool UpdateAllRoomLockCol(TRRoom obj)
        {
            return AreaDb.UpdateWhere(obj, "hotel_code", "!room_code", "!room_no");
        }
    }
}
