/*
 * Declares serializable holders for a hotel's room data: rooms, buildings, room types, hour-room
 * and special-room plans with their price rows, lock counters and card records, repair plans,
 * before/after and state-change logs, and a forward per-day room-state view. Each type is a plain
 * set of private fields behind get/set properties with no validation, so every value, including
 * related pairs such as start and end times, is stored exactly as assigned. Most types carry a
 * HotelCode, and several repeat key names (RoomCode, RoomNo, RoomTypeCode, ZCode, PlanCode) that
 * callers use to match records across types; no class here looks those keys up. Many numbers and
 * flags are strings or nullable ints, so consumers must parse or null-check them.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.Models.Room
{
    /// <summary>
    /// Holds a before/after pair for room, price and price plan, all as strings. Nothing requires
    /// an old value to differ from its new one, or both to be present. Because the prices are text,
    /// comparison or arithmetic needs parsing first: "98.00" and "98" are unequal strings but equal
    /// amounts.
    /// </summary>
    [Serializable]
    public class TRAnomaly
    {
        /// <summary>
        /// AnomalyTypeCode is a free string; this class defines no set of allowed codes.
        /// </summary>
        private string _anomalytypecode;
        /// <summary>
        /// Createtime is nullable, so a record built without it serializes with no time rather than
        /// DateTime.MinValue.
        /// </summary>
        private DateTime? _createtime;
        private string _employee;
        private string _hotel_code;
        /// <summary>
        /// Id starts as null, which lets a caller tell an Id that was never assigned from one set
        /// to 0.
        /// </summary>
        private int? _id;
        private string _newprice;
        private string _newpriceplan;
        private string _newroom;
        private string _oldprice;
        private string _oldpriceplan;
        private string _oldroom;
        private string _remark;
        private string _roomcode;

        public string AnomalyTypeCode
        {
            get { return _anomalytypecode; }
            set { _anomalytypecode = value; }
        }

        public DateTime? Createtime
        {
            get { return _createtime; }
            set { _createtime = value; }
        }

        public string Employee
        {
            get { return _employee; }
            set { _employee = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string NewPrice
        {
            get { return _newprice; }
            set { _newprice = value; }
        }

        public string NewPricePlan
        {
            get { return _newpriceplan; }
            set { _newpriceplan = value; }
        }

        public string NewRoom
        {
            get { return _newroom; }
            set { _newroom = value; }
        }

        public string OldPrice
        {
            get { return _oldprice; }
            set { _oldprice = value; }
        }

        public string OldPricePlan
        {
            get { return _oldpriceplan; }
            set { _oldpriceplan = value; }
        }

        public string OldRoom
        {
            get { return _oldroom; }
            set { _oldroom = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomCode
        {
            get { return _roomcode; }
            set { _roomcode = value; }
        }
    }

    /// <summary>
    /// Code and ParentCode are both plain strings, so buildings refer to one another by code.
    /// Nothing here checks that a ParentCode matches an existing Code. Walking such a chain must
    /// therefore guard against a missing parent or a loop, for example A pointing to B and B
    /// pointing back to A.
    /// </summary>
    [Serializable]
    public class TRBuilding
    {
        private string _code;
        private string _hotel_code;
        private int? _id;
        private string _parent_code;
        private string _title;

        public string Code
        {
            get { return _code; }
            set { _code = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string ParentCode
        {
            get { return _parent_code; }
            set { _parent_code = value; }
        }

        public string Title
        {
            get { return _title; }
            set { _title = value; }
        }
    }

    /// <summary>
    /// Holds a current and a maximum value for both the serial and the sequential lock numbers,
    /// plus a card number, keyed by HotelCode and InterfaceCode.
    /// </summary>
    [Serializable]
    public class TRGlobalLockPara
    {
        private string _hotel_code;
        private string _interface_code;
        private string _lock_card_no;
        /// <summary>
        /// The maximum and current counters are strings, so comparing them directly uses text
        /// order, where "9" sorts after "10". Parse them to integers before checking a current
        /// value against its maximum.
        /// </summary>
        private string _lock_max_sequential_no;
        private string _lock_max_serial_no;
        private string _lock_sequential_no;
        private string _lock_serial_no;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string InterfaceCode
        {
            get { return _interface_code; }
            set { _interface_code = value; }
        }

        public string LockCardNo
        {
            get { return _lock_card_no; }
            set { _lock_card_no = value; }
        }

        public string LockMaxSequentialNo
        {
            get { return _lock_max_sequential_no; }
            set { _lock_max_sequential_no = value; }
        }

        public string LockMaxSerialNo
        {
            get { return _lock_max_serial_no; }
            set { _lock_max_serial_no = value; }
        }

        public string LockSequentialNo
        {
            get { return _lock_sequential_no; }
            set { _lock_sequential_no = value; }
        }

        public string LockSerialNo
        {
            get { return _lock_serial_no; }
            set { _lock_serial_no = value; }
        }
    }

    /// <summary>
    /// Holds one hour-room plan keyed by ZCode within a HotelCode: a time window, timing
    /// thresholds, a breakfast count and flags. Every number is nullable, so an unset field stays
    /// distinct from zero.
    /// </summary>
    [Serializable]
    public class TRHourRoom
    {
        private int? _breakfast_num;
        /// <summary>
        /// EndTime and StartTime are independent nullable values; the class does not require
        /// StartTime to come first.
        /// </summary>
        private DateTime? _end_time;
        private int? _full_price_time;
        private int? _half_price_time;
        private string _hotel_code;
        /// <summary>
        /// IsTopFlag is an int?, not a bool, so null and every integer the caller does not test for
        /// must be handled by the caller.
        /// </summary>
        private int? _is_top_flag;
        private string _limit_logo;
        private int? _more_than;
        private int? _more_than_normal;
        private DateTime? _start_time;
        /// <summary>
        /// TimeLength is a float?, a binary floating type that stores a value like 0.1 only
        /// approximately. Equality tests against literals or sums can fail, so round first or
        /// compare within a tolerance.
        /// </summary>
        private float? _time_length;
        private string _z_code;
        private string _z_name;

        public int? BreakfastNum
        {
            get { return _breakfast_num; }
            set { _breakfast_num = value; }
        }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public int? FullPriceTime
        {
            get { return _full_price_time; }
            set { _full_price_time = value; }
        }

        public int? HalfPriceTime
        {
            get { return _half_price_time; }
            set { _half_price_time = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? IsTopFlag
        {
            get { return _is_top_flag; }
            set { _is_top_flag = value; }
        }

        public string LimitLogo
        {
            get { return _limit_logo; }
            set { _limit_logo = value; }
        }

        public int? MoreThan
        {
            get { return _more_than; }
            set { _more_than = value; }
        }

        public int? MoreThanNormal
        {
            get { return _more_than_normal; }
            set { _more_than_normal = value; }
        }

        public DateTime? StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }

        public float? TimeLength
        {
            get { return _time_length; }
            set { _time_length = value; }
        }

        public string ZCode
        {
            get { return _z_code; }
            set { _z_code = value; }
        }

        public string ZName
        {
            get { return _z_name; }
            set { _z_name = value; }
        }
    }

    /// <summary>
    /// Prices one room code under an hour-room plan. It has the same ZCode and HotelCode properties
    /// as TRHourRoom, which lets callers line a price row up with its plan, but the class never
    /// checks that link.
    /// </summary>
    [Serializable]
    public class TRHourRoomPrice
    {
        /// <summary>
        /// All money fields are decimal?, which keeps values such as 0.10 exact. Null means not
        /// set, and decimal? arithmetic with a null operand gives null: 50m plus a null AddTopMoney
        /// is null, not 50. Use GetValueOrDefault or a null check before summing.
        /// </summary>
        private decimal? _add_top_money;
        private decimal? _add_unit_time_price;
        private decimal? _deposit;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// LastModTime is only stored; no setter updates it when another property changes.
        /// </summary>
        private DateTime? _last_mod_time;
        private decimal? _price;
        private string _remark;
        private string _room_code;
        private decimal? _start_price;
        private string _z_code;

        public decimal? AddTopMoney
        {
            get { return _add_top_money; }
            set { _add_top_money = value; }
        }

        public decimal? AddUnitTimePrice
        {
            get { return _add_unit_time_price; }
            set { _add_unit_time_price = value; }
        }

        public decimal? Deposit
        {
            get { return _deposit; }
            set { _deposit = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public DateTime? LastModTime
        {
            get { return _last_mod_time; }
            set { _last_mod_time = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public decimal? StartPrice
        {
            get { return _start_price; }
            set { _start_price = value; }
        }

        public string ZCode
        {
            get { return _z_code; }
            set { _z_code = value; }
        }
    }

    /// <summary>
    /// Records card data written for a room under an order, with validity times and the operator.
    /// CardData and CardInfo are opaque strings kept exactly as assigned.
    /// </summary>
    [Serializable]
    public class TRLockRecord
    {
        private string _card_data;
        private string _card_info;
        /// <summary>
        /// StartTime and EndTime are both nullable and are not checked against each other.
        /// </summary>
        private DateTime? _end_time;
        private string _hotel_code;
        private string _operator;
        private string _order_no;
        private string _room_code;
        private string _room_no;
        private DateTime? _start_time;

        public string CardData
        {
            get { return _card_data; }
            set { _card_data = value; }
        }

        public string CardInfo
        {
            get { return _card_info; }
            set { _card_info = value; }
        }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string Operator
        {
            get { return _operator; }
            set { _operator = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public DateTime? StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }
    }

    /// <summary>
    /// Repair-plan row for a room, with start and end times, the closing operator EndOp and a
    /// result text. State, NotState, Type and IsSetDirty are nullable ints whose meanings are
    /// assigned outside this class.
    /// </summary>
    [Serializable]
    public class TRRepairPlan
    {
        private string _end_op;
        private DateTime? _end_time;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// IsSetDirty is an int? flag rather than a bool, so compare it against the exact value you
        /// expect instead of treating any nonzero value as true.
        /// </summary>
        private int? _is_set_dirty;
        private int? _not_state;
        private string _remark;
        private string _repair_result;
        private string _room_code;
        private string _room_no;
        private DateTime? _start_time;
        private int? _state;
        private int? _type;

        public string EndOp
        {
            get { return _end_op; }
            set { _end_op = value; }
        }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? IsSetDirty
        {
            get { return _is_set_dirty; }
            set { _is_set_dirty = value; }
        }

        public int? NotState
        {
            get { return _not_state; }
            set { _not_state = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RepairResult
        {
            get { return _repair_result; }
            set { _repair_result = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public DateTime? StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }

        public int? State
        {
            get { return _state; }
            set { _state = value; }
        }

        public int? Type
        {
            get { return _type; }
            set { _type = value; }
        }
    }

    /// <summary>
    /// The widest model in the file. It covers identity (Id, RoomCode, RoomNo, HotelCode),
    /// placement (Building, Floor), door-lock settings, state codes and feature flags. No property
    /// depends on another: setting RoomStateCode leaves RoomStateInCode and RoomServiceStateCode
    /// untouched, so a caller that needs them consistent must set each one.
    /// </summary>
    [Serializable]
    public class TRRoom
    {
        private string _building;
        private string _card_num;
        private string _creater;
        private DateTime? _create_time;
        private string _door_lock_build;
        private string _door_lock_floor;
        private string _door_lock_num;
        private string _floor;
        /// <summary>
        /// GuestNum is a string, so using it as a count means parsing it and handling null or
        /// non-numeric text.
        /// </summary>
        private string _guest_num;
        private string _hotel_code;
        private int? _id;
        private string _in_room_code;
        private string _int_code;
        private string _interface_code;
        /// <summary>
        /// IsChanged and IsDeleted are strings, not booleans, so tests on them are text
        /// comparisons, and null, empty and any marker value are all distinct.
        /// </summary>
        private string _isChanged;
        private string _isDeleted;
        private DateTime? _last_time;
        private string _lock_info;
        /// <summary>
        /// The five lock parameter fields differ only in their last letter; the class stores them
        /// as given and never reads them.
        /// </summary>
        private string _lock_parameterf;
        private string _lock_parametero;
        private string _lock_parameters;
        private string _lock_parametert;
        private string _lock_parameterv;
        /// <summary>
        /// LockRoom and LockType are nullable ints, unlike the string lock numbers beside them.
        /// </summary>
        private int? _lock_room;
        private string _lock_room_sequential_no;
        /// <summary>
        /// LockRoomSeriaNo keeps this spelling in both field and property. Renaming the field
        /// changes the binary-serialized form of saved TRRoom data.
        /// </summary>
        private string _lock_room_seria_no;
        private int? _lock_type;
        private string _order_no;
        private string _outside_line;
        private int? _publish;
        private int? _quiet;
        private string _remark;
        private string _reverse_open;
        private int? _road;
        private string _room_code;
        private string _room_no;
        private string _room_service_state_code;
        private string _room_state_code;
        private string _room_state_inCode;
        private string _room_type_code;
        /// <summary>
        /// The field order here decides nothing for the property list, where SaleState comes last.
        /// Binary serialization works from fields, so the property's position has no effect.
        /// </summary>
        private string _sale_state;
        /// <summary>
        /// Smokeless, Window, Quiet, Road and Publish are int? values, so an unset feature reads as
        /// null rather than 0.
        /// </summary>
        private int? _smokeless;
        private string _tel_ext;
        private string _toward;
        private int? _window;

        public string Building
        {
            get { return _building; }
            set { _building = value; }
        }

        public string CardNum
        {
            get { return _card_num; }
            set { _card_num = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public DateTime? CreateTime
        {
            get { return _create_time; }
            set { _create_time = value; }
        }

        public string DoorLockBuild
        {
            get { return _door_lock_build; }
            set { _door_lock_build = value; }
        }

        public string DoorLockFloor
        {
            get { return _door_lock_floor; }
            set { _door_lock_floor = value; }
        }

        public string DoorLockNum
        {
            get { return _door_lock_num; }
            set { _door_lock_num = value; }
        }

        public string Floor
        {
            get { return _floor; }
            set { _floor = value; }
        }

        public string GuestNum
        {
            get { return _guest_num; }
            set { _guest_num = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string InRoomCode
        {
            get { return _in_room_code; }
            set { _in_room_code = value; }
        }

        public string IntCode
        {
            get { return _int_code; }
            set { _int_code = value; }
        }

        public string InterfaceCode
        {
            get { return _interface_code; }
            set { _interface_code = value; }
        }

        public string IsChanged
        {
            get { return _isChanged; }
            set { _isChanged = value; }
        }

        public string IsDeleted
        {
            get { return _isDeleted; }
            set { _isDeleted = value; }
        }

        public DateTime? LastTime
        {
            get { return _last_time; }
            set { _last_time = value; }
        }

        public string LockInfo
        {
            get { return _lock_info; }
            set { _lock_info = value; }
        }

        public string LockParameterf
        {
            get { return _lock_parameterf; }
            set { _lock_parameterf = value; }
        }

        public string LockParametero
        {
            get { return _lock_parametero; }
            set { _lock_parametero = value; }
        }

        public string LockParameters
        {
            get { return _lock_parameters; }
            set { _lock_parameters = value; }
        }

        public string LockParametert
        {
            get { return _lock_parametert; }
            set { _lock_parametert = value; }
        }

        public string LockParameterv
        {
            get { return _lock_parameterv; }
            set { _lock_parameterv = value; }
        }

        public int? LockRoom
        {
            get { return _lock_room; }
            set { _lock_room = value; }
        }

        public string LockRoomSequentialNo
        {
            get { return _lock_room_sequential_no; }
            set { _lock_room_sequential_no = value; }
        }

        public string LockRoomSeriaNo
        {
            get { return _lock_room_seria_no; }
            set { _lock_room_seria_no = value; }
        }

        public int? LockType
        {
            get { return _lock_type; }
            set { _lock_type = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string OutsideLine
        {
            get { return _outside_line; }
            set { _outside_line = value; }
        }

        public int? Publish
        {
            get { return _publish; }
            set { _publish = value; }
        }

        public int? Quiet
        {
            get { return _quiet; }
            set { _quiet = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string ReverseOpen
        {
            get { return _reverse_open; }
            set { _reverse_open = value; }
        }

        public int? Road
        {
            get { return _road; }
            set { _road = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string RoomServiceStateCode
        {
            get { return _room_service_state_code; }
            set { _room_service_state_code = value; }
        }

        public string RoomStateCode
        {
            get { return _room_state_code; }
            set { _room_state_code = value; }
        }

        public string RoomStateInCode
        {
            get { return _room_state_inCode; }
            set { _room_state_inCode = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public int? Smokeless
        {
            get { return _smokeless; }
            set { _smokeless = value; }
        }

        public string TelExt
        {
            get { return _tel_ext; }
            set { _tel_ext = value; }
        }

        public string Toward
        {
            get { return _toward; }
            set { _toward = value; }
        }

        public int? Window
        {
            get { return _window; }
            set { _window = value; }
        }

        public string SaleState
        {
            get { return _sale_state; }
            set { _sale_state = value; }
        }
    }

    /// <summary>
    /// Describes a room's state change with old and new state strings, a change time, the creator
    /// and the cleaner. It also carries ChangeTimeBegin, ChangeTimeEnd and TopCount beside
    /// ChangeTime, and no rule in the class links them.
    /// </summary>
    [Serializable]
    public class TRRoomStateLog
    {
        private DateTime? _change_time;
        private DateTime? _change_time_begin;
        private DateTime? _change_time_end;
        private string _clean_person;
        private string _creater;
        private string _hotel_code;
        private string _is_continue_live;
        /// <summary>
        /// Old states come in three fields (OldState, OldState1, OldState2) and new states in two
        /// (NewState, NewState2); each is set and read independently.
        /// </summary>
        private string _new_state;
        private string _new_state2;
        private string _old_state;
        private string _old_state1;
        private string _old_state2;
        private string _room_num;
        private string _room_type;
        /// <summary>
        /// TopCount is an int?, so an unset count stays null rather than 0.
        /// </summary>
        private int? _top_count;

        public DateTime? ChangeTime
        {
            get { return _change_time; }
            set { _change_time = value; }
        }

        public DateTime? ChangeTimeBegin
        {
            get { return _change_time_begin; }
            set { _change_time_begin = value; }
        }

        public DateTime? ChangeTimeEnd
        {
            get { return _change_time_end; }
            set { _change_time_end = value; }
        }

        public string CleanPerson
        {
            get { return _clean_person; }
            set { _clean_person = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string IsContinueLive
        {
            get { return _is_continue_live; }
            set { _is_continue_live = value; }
        }

        public string NewState
        {
            get { return _new_state; }
            set { _new_state = value; }
        }

        public string NewState2
        {
            get { return _new_state2; }
            set { _new_state2 = value; }
        }

        public string OldState
        {
            get { return _old_state; }
            set { _old_state = value; }
        }

        public string OldState1
        {
            get { return _old_state1; }
            set { _old_state1 = value; }
        }

        public string OldState2
        {
            get { return _old_state2; }
            set { _old_state2 = value; }
        }

        public string RoomNum
        {
            get { return _room_num; }
            set { _room_num = value; }
        }

        public string RoomType
        {
            get { return _room_type; }
            set { _room_type = value; }
        }

        public int? TopCount
        {
            get { return _top_count; }
            set { _top_count = value; }
        }
    }

    /// <summary>
    /// Room-type record with price, deposit and text fields of mixed types. AgreementPrice,
    /// HoursPrice, IndividualPrice, MediationPrice, MembersPrice and FirstDeposit are decimal?,
    /// while MarketPrice is a string. Comparing MarketPrice with MembersPrice therefore needs a
    /// parse first, for example decimal.Parse("288") set against 258m.
    /// </summary>
    [Serializable]
    public class TRRoomType
    {
        private decimal? _agreement_price;
        /// <summary>
        /// CheckInNum and OverReserveNum are strings, so any numeric use of them needs parsing.
        /// </summary>
        private string _check_in_num;
        private decimal? _first_deposit;
        private string _hotel_code;
        private string _hotel_name;
        private decimal? _hours_price;
        private int? _id;
        private decimal? _individual_price;
        private string _information;
        private string _market_price;
        private decimal? _mediation_price;
        private decimal? _members_price;
        /// <summary>
        /// NextDeposit is a string while FirstDeposit is decimal?. Totalling the two means parsing
        /// NextDeposit, and decimal.Parse throws on null or empty text, so check for those first.
        /// </summary>
        private string _next_deposit;
        private string _over_reserve_num;
        private string _remark;
        private string _reservation;
        private string _room_type_code;
        private string _room_type_title;

        public decimal? AgreementPrice
        {
            get { return _agreement_price; }
            set { _agreement_price = value; }
        }

        public string CheckInNum
        {
            get { return _check_in_num; }
            set { _check_in_num = value; }
        }

        public decimal? FirstDeposit
        {
            get { return _first_deposit; }
            set { _first_deposit = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string HotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public decimal? HoursPrice
        {
            get { return _hours_price; }
            set { _hours_price = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public decimal? IndividualPrice
        {
            get { return _individual_price; }
            set { _individual_price = value; }
        }

        public string Information
        {
            get { return _information; }
            set { _information = value; }
        }

        public string MarketPrice
        {
            get { return _market_price; }
            set { _market_price = value; }
        }

        public decimal? MediationPrice
        {
            get { return _mediation_price; }
            set { _mediation_price = value; }
        }

        public decimal? MembersPrice
        {
            get { return _members_price; }
            set { _members_price = value; }
        }

        public string NextDeposit
        {
            get { return _next_deposit; }
            set { _next_deposit = value; }
        }

        public string OverReserveNum
        {
            get { return _over_reserve_num; }
            set { _over_reserve_num = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        /// <summary>
        /// Reservation and Information are free text, stored exactly as assigned.
        /// </summary>
        public string Reservation
        {
            get { return _reservation; }
            set { _reservation = value; }
        }

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public string RoomTypeTitle
        {
            get { return _room_type_title; }
            set { _room_type_title = value; }
        }
    }

    /// <summary>
    /// Special-room plan keyed by PlanCode, with a Planname, a charge-way text, start, end and out
    /// times, and thresholds. Its shape mirrors TRHourRoom, but BreakfastNum is a string here where
    /// TRHourRoom uses int?, so code shared between the two must convert.
    /// </summary>
    [Serializable]
    public class TRSpecialRoom
    {
        private string _breakfast_num;
        private string _charge_way;
        private DateTime? _end_time;
        private int? _full_price_time;
        private int? _half_price_time;
        private string _hotel_code;
        private int? _is_top_flag;
        private string _limit_logo;
        private int? _ore_than_in;
        /// <summary>
        /// OreThanPrice is a double?, unlike the decimal? amounts elsewhere. In double, 0.1 + 0.2
        /// gives 0.30000000000000004, so converting to decimal and rounding matters before it is
        /// treated as money.
        /// </summary>
        private double? _ore_than_price;
        /// <summary>
        /// OutTime is a third nullable time beside StartTime and EndTime, and no ordering among the
        /// three is enforced.
        /// </summary>
        private DateTime? _out_time;
        private string _plan_code;
        private string _planname;
        private DateTime? _start_time;

        public string BreakfastNum
        {
            get { return _breakfast_num; }
            set { _breakfast_num = value; }
        }

        public string ChargeWay
        {
            get { return _charge_way; }
            set { _charge_way = value; }
        }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public int? FullPriceTime
        {
            get { return _full_price_time; }
            set { _full_price_time = value; }
        }

        public int? HalfPriceTime
        {
            get { return _half_price_time; }
            set { _half_price_time = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? IsTopFlag
        {
            get { return _is_top_flag; }
            set { _is_top_flag = value; }
        }

        public string LimitLogo
        {
            get { return _limit_logo; }
            set { _limit_logo = value; }
        }

        public int? OreThanIn
        {
            get { return _ore_than_in; }
            set { _ore_than_in = value; }
        }

        public double? OreThanPrice
        {
            get { return _ore_than_price; }
            set { _ore_than_price = value; }
        }

        public DateTime? OutTime
        {
            get { return _out_time; }
            set { _out_time = value; }
        }

        public string PlanCode
        {
            get { return _plan_code; }
            set { _plan_code = value; }
        }

        public string Planname
        {
            get { return _planname; }
            set { _planname = value; }
        }

        public DateTime? StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }
    }

    /// <summary>
    /// Price row for a room code under a special plan. It matches TRHourRoomPrice except that
    /// PlanCode replaces ZCode and FullPrice replaces Price, so code that handles both price kinds
    /// must map those two pairs.
    /// </summary>
    [Serializable]
    public class TRSpecialRoomPrice
    {
        private decimal? _add_top_money;
        private decimal? _add_unit_time_price;
        private decimal? _deposit;
        /// <summary>
        /// FullPrice is a decimal? like the other amounts and stays null until set. A sum with any
        /// null operand is null: StartPrice 80 plus a null AddTopMoney gives null, not 80.
        /// </summary>
        private decimal? _full_price;
        private string _hotel_code;
        private int? _id;
        private DateTime? _last_mod_time;
        /// <summary>
        /// PlanCode has the same property name as TRSpecialRoom.PlanCode; matching the two is left
        /// to callers.
        /// </summary>
        private string _plan_code;
        private string _remark;
        private string _room_code;
        private decimal? _start_price;

        public decimal? AddTopMoney
        {
            get { return _add_top_money; }
            set { _add_top_money = value; }
        }

        public decimal? AddUnitTimePrice
        {
            get { return _add_unit_time_price; }
            set { _add_unit_time_price = value; }
        }

        public decimal? Deposit
        {
            get { return _deposit; }
            set { _deposit = value; }
        }

        public decimal? FullPrice
        {
            get { return _full_price; }
            set { _full_price = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public int? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public DateTime? LastModTime
        {
            get { return _last_mod_time; }
            set { _last_mod_time = value; }
        }

        public string PlanCode
        {
            get { return _plan_code; }
            set { _plan_code = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string RoomCode
        {
            get { return _room_code; }
            set { _room_code = value; }
        }

        public decimal? StartPrice
        {
            get { return _start_price; }
            set { _start_price = value; }
        }
    }
}

namespace MELREVIO.Server.Models.Room
{
    /// <summary>One room type's state on a day ahead (forward room-state view).</summary>
    [Serializable]
    public class forwardRoomState
    {
        /// <summary>
        /// The count is kept as a string, and since the summary allows negatives, parsing must
        /// accept a leading minus: int.Parse("-2") gives -2.
        /// </summary>
        private string _can_order_num;
        /// <summary>
        /// This class never creates the list, so memberTypePriceList is null until assigned; unlike
        /// SelectReserveRoom, callers must create it before adding entries. The global:: prefix
        /// resolves the type from the root namespace, so no nested namespace or type sharing part
        /// of the path can capture the name.
        /// </summary>
        private List<global::MELREVIO.Server.Models.User.memberTypePrice> _member_type_price_list;
        /// <summary>
        /// retailPrice is a string, so comparing it with member-type prices or doing arithmetic on
        /// it needs a parse first.
        /// </summary>
        private string _retail_price;
        private string _room_type_code;
        private string _room_type_name;

        /// <summary>Rooms of the type that can still be sold (may be negative when over-booked).</summary>
        public string canOrderNum
        {
            get { return _can_order_num; }
            set { _can_order_num = value; }
        }

        /// <summary>The price of each member type per day.</summary>
        public List<global::MELREVIO.Server.Models.User.memberTypePrice> memberTypePriceList
        {
            get { return _member_type_price_list; }
            set { _member_type_price_list = value; }
        }

        public string retailPrice
        {
            get { return _retail_price; }
            set { _retail_price = value; }
        }

        public string roomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public string roomTypeName
        {
            get { return _room_type_name; }
            set { _room_type_name = value; }
        }
    }
}
