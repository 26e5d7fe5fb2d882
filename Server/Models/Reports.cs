/*
 * Defines serializable data holders for hotel reports and a list of business-type codes; no type
 * here does more than store and return values. Callers fill each object through its setters and
 * read it back through its getters, and every backing field starts as null until it is set.
 * CheckInOrderTotal, FJOrderModel and TodayYLOrder share the same ten order columns, and
 * CheckInOrderTotal adds GroupMark, so a row copies field by field between them. SelectReserveRoom
 * is the only type that sets state in a constructor.
 */
using System;
using System.Collections.Generic;
using System.Collections;

namespace MELREVIO.Server.Models.Hotel.Bussinesstype
{
    /// <summary>
    /// Members have no explicit values, so each takes its declaration index: AddTUMemberType is 0,
    /// Check_In_Out is 43, and User, the last of 57 members, is 56. Inserting, removing or
    /// reordering a member shifts every later number, so a value stored or sent as an integer would
    /// then map to a different member.
    /// </summary>
    public enum BusinessType
    {
        AddTUMemberType,
        ALIPMSMS,
        Breakfast,
        ConsumerLink,
        CTripEB,
        DDJD,
        HMLinkTHverify,
        Housestatus,
        hykzc,
        KFBWLP,
        Mem,
        PaiBan,
        PMSTongopvrpt_new,
        PMSTongopvt,
        PutInDetail,
        Reservationarrange,
        Reserverxmup,
        RoomStateChange,
        RRoomType,
        T_H_BILLING,
        T_H_SHIFT,
        TAccounts_Save,
        TImportReport,
        UMember,
        UOrder,
        UPDATE_AGAIN_SHIFT,
        Uploadorder,
        UploadReserveRoom,
        WeiWang,
        WxChineseAccounts,
        XCordercancel,
        XCordermod,
        ZHOrderAuditingResult,
        ZhuanShuPlanInserLog,
        /// <summary>
        /// C# accepts non-ASCII identifiers like this one. Enum.ToString and Enum.Parse use this
        /// exact text, so the source encoding must keep these characters intact or the string form
        /// changes.
        /// </summary>
        去哪儿订单状态订阅,
        房价设置,
        物理房间设置,
        积分换房设置,
        维护商家,
        菜单,
        订单,
        酒店线上信用住订单成功,
        预订一步上账,
        Check_In_Out,
        HotelSet,
        Link,
        Member,
        MemberType,
        Order,
        Reserve,
        ReserveRoom,
        Room,
        Start,
        T_H_Event_Main_Guest_200,
        T_H_Event_TargetRoomType_200,
        T_H_Event_TargetTHEventTarget_200,
        User
    }

    [Serializable]
    public class CashFlowDetails
    {
    }

    /// <summary>
    /// [Serializable] lets the runtime formatter write every private field by name. Renaming a
    /// backing field such as _order_no breaks reading data saved before the rename, while renaming
    /// only the property does not.
    /// </summary>
    [Serializable]
    public class CheckInOrderTotal
    {
        private string _order_no;
        private string _rela_code;
        /// <summary>
        /// GroupMark is the only column here beyond the ten shared with FJOrderModel and
        /// TodayYLOrder.
        /// </summary>
        private string _group_mark;
        private string _room_no;
        private string _room_type_code;
        private string _name;
        private string _market_type;
        private string _channel;
        /// <summary>
        /// Nullable times and price let a row tell "no value" apart from DateTime.MinValue or 0.
        /// Nothing relates the two times, so a DueCheckOutTime earlier than CheckInTime is stored
        /// as given.
        /// </summary>
        private DateTime? _check_in_time;
        private DateTime? _due_check_out_time;
        private decimal? _price;

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string GroupMark
        {
            get { return _group_mark; }
            set { _group_mark = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string MarketType
        {
            get { return _market_type; }
            set { _market_type = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public DateTime? CheckInTime
        {
            get { return _check_in_time; }
            set { _check_in_time = value; }
        }

        public DateTime? DueCheckOutTime
        {
            get { return _due_check_out_time; }
            set { _due_check_out_time = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }
    }

    /// <summary>
    /// Same fields and property names as CheckInOrderTotal without GroupMark, so mapping one to the
    /// other is a one-to-one copy.
    /// </summary>
    [Serializable]
    public class FJOrderModel
    {
        private string _order_no;
        private string _rela_code;
        private string _room_no;
        private string _room_type_code;
        private string _name;
        private string _market_type;
        private string _channel;
        private DateTime? _check_in_time;
        private DateTime? _due_check_out_time;
        private decimal? _price;

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string MarketType
        {
            get { return _market_type; }
            set { _market_type = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public DateTime? CheckInTime
        {
            get { return _check_in_time; }
            set { _check_in_time = value; }
        }

        public DateTime? DueCheckOutTime
        {
            get { return _due_check_out_time; }
            set { _due_check_out_time = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }
    }

    /// <summary>
    /// Pairs a customer's code, type and name with a list of untyped Hashtable rows. The keys
    /// inside each Hashtable come from whoever fills the list, not from this class.
    /// </summary>
    [Serializable]
    public class SelectReserveRoom
    {
        private string _customer_code;
        private string _customer_type;
        private string _custormer_name;
        /// <summary>
        /// Binary serialization of this type also writes each Hashtable with its keys and values,
        /// so everything stored in them must itself be serializable.
        /// </summary>
        private List<Hashtable> _stand_roomlist;

        /// <summary>
        /// Creating the list here makes a new instance's StandRoomlist empty rather than null, so
        /// callers can Add straight away.
        /// </summary>
        public SelectReserveRoom()
        {
            _stand_roomlist = new List<Hashtable>();
        }

        public string CustomerCode
        {
            get { return _customer_code; }
            set { _customer_code = value; }
        }

        public string CustomerType
        {
            get { return _customer_type; }
            set { _customer_type = value; }
        }

        public string CustormerName
        {
            get { return _custormer_name; }
            set { _custormer_name = value; }
        }

        /// <summary>
        /// The setter swaps the list reference without copying and accepts null, so the
        /// constructor's empty-list guarantee no longer holds after assignment. Edits to a
        /// previously obtained list also stop reaching this object.
        /// </summary>
        public List<Hashtable> StandRoomlist
        {
            get { return _stand_roomlist; }
            set { _stand_roomlist = value; }
        }
    }

    /// <summary>
    /// A third class with the same order columns as FJOrderModel; a field added to one of these
    /// classes does not appear in the others.
    /// </summary>
    [Serializable]
    public class TodayYLOrder
    {
        private string _order_no;
        private string _rela_code;
        private string _room_no;
        private string _room_type_code;
        private string _name;
        private string _market_type;
        private string _channel;
        private DateTime? _check_in_time;
        private DateTime? _due_check_out_time;
        private decimal? _price;

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string RelaCode
        {
            get { return _rela_code; }
            set { _rela_code = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string MarketType
        {
            get { return _market_type; }
            set { _market_type = value; }
        }

        public string Channel
        {
            get { return _channel; }
            set { _channel = value; }
        }

        public DateTime? CheckInTime
        {
            get { return _check_in_time; }
            set { _check_in_time = value; }
        }

        public DateTime? DueCheckOutTime
        {
            get { return _due_check_out_time; }
            set { _due_check_out_time = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }
    }

    [Serializable]
    public class UnitPerformanceTotal
    {
    }
}
