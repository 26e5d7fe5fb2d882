// Data types of Model.RoomService as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.RoomService
{
    public partial class Medi
    {
    }

    public partial class RoomPriceModel
    {
        /// <summary>
        /// RoomPriceModel carries no data contract attributes and no contract operation here takes
        /// or returns it; its PascalCase members line up with the price records' fields
        /// (AddTopMoney with _add_top_money, StartPrice with _start_price, FullPrice with
        /// TRSpecialRoomPrice._full_price), while RoomTypeName has no counterpart in either record.
        /// </summary>
        public decimal? AddTopMoney { get; set; }

        public decimal? AddUnitTimePrice { get; set; }

        public decimal? AdvanceRoomFee { get; set; }

        public string Code { get; set; }

        public decimal? FullPrice { get; set; }

        public string HotelCode { get; set; }

        /// <summary>
        /// Id is an int here, matching the int _id of both TRHourRoomPrice and TRSpecialRoomPrice.
        /// </summary>
        public int? Id { get; set; }

        public DateTime? LastModTime { get; set; }

        public string Remark { get; set; }

        public string RoomTypeCode { get; set; }

        public string RoomTypeName { get; set; }

        public decimal? StartPrice { get; set; }
    }

    [DataContract(Name = "TRHourRoom", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRHourRoom
    {
        /// <summary>
        /// A DataMember without a Name serializes under its property name, so the leading
        /// underscore and snake case are the wire names; renaming a property makes the serializer
        /// skip the server's element and leave the property null. Nullable types let a member
        /// absent from the message stay null instead of becoming 0 or DateTime.MinValue.
        /// </summary>
        [DataMember]
        public int? _breakfast_num { get; set; }

        [DataMember]
        public DateTime? _end_time { get; set; }

        [DataMember]
        public int? _full_price_time { get; set; }

        [DataMember]
        public int? _half_price_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _is_top_flag { get; set; }

        [DataMember]
        public string _limit_logo { get; set; }

        [DataMember]
        public int? _more_than { get; set; }

        [DataMember]
        public int? _more_than_normal { get; set; }

        [DataMember]
        public DateTime? _start_time { get; set; }

        /// <summary>
        /// _time_length is a float, unlike the int counts beside it, so a fractional length such as
        /// 1.5 survives the round trip.
        /// </summary>
        [DataMember]
        public float? _time_length { get; set; }

        [DataMember]
        public string _z_code { get; set; }

        [DataMember]
        public string _z_name { get; set; }
    }

    [DataContract(Name = "TRHourRoomPrice", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRHourRoomPrice
    {
        /// <summary>
        /// TRHourRoomPrice carries _price where TRSpecialRoomPrice has _full_price, and _z_code
        /// where that type has _plan_code; otherwise the two share member names and types.
        /// </summary>
        [DataMember]
        public decimal? _add_top_money { get; set; }

        [DataMember]
        public decimal? _add_unit_time_price { get; set; }

        [DataMember]
        public decimal? _deposit { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public decimal? _start_price { get; set; }

        [DataMember]
        public string _z_code { get; set; }
    }

    [DataContract(Name = "TRRepairPlan", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRRepairPlan
    {
        [DataMember]
        public string _end_op { get; set; }

        [DataMember]
        public DateTime? _end_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        /// <summary>
        /// The id is a long here, while TRRoom's _id is int?, so moving a value from this type into
        /// a room id needs a range check against int.MaxValue (2147483647).
        /// </summary>
        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public int? _is_set_dirty { get; set; }

        [DataMember]
        public int? _not_state { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _repair_result { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public DateTime? _start_time { get; set; }

        [DataMember]
        public int? _state { get; set; }

        [DataMember]
        public int? _type { get; set; }
    }

    [DataContract(Name = "TRRoom", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRRoom
    {
        /// <summary>
        /// Declaration order does not set wire order: with no Order on any DataMember, the
        /// serializer writes members sorted by name, so _sale_state, declared first, is written
        /// right after _room_type_code, and _create_time lands between _card_num and _creater
        /// because '_' sorts before 'r'.
        /// </summary>
        [DataMember]
        public string _sale_state { get; set; }

        [DataMember]
        public string _building { get; set; }

        [DataMember]
        public int? _card_num { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _door_lock_build { get; set; }

        [DataMember]
        public string _door_lock_floor { get; set; }

        [DataMember]
        public string _door_lock_num { get; set; }

        [DataMember]
        public string _floor { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public string _in_room_code { get; set; }

        [DataMember]
        public string _int_code { get; set; }

        [DataMember]
        public string _interface_code { get; set; }

        [DataMember]
        public DateTime? _last_time { get; set; }

        [DataMember]
        public string _lock_info { get; set; }

        [DataMember]
        public string _lock_parameterf { get; set; }

        [DataMember]
        public string _lock_parametero { get; set; }

        [DataMember]
        public string _lock_parameters { get; set; }

        [DataMember]
        public string _lock_parametert { get; set; }

        [DataMember]
        public string _lock_parameterv { get; set; }

        [DataMember]
        public int? _lock_room { get; set; }

        [DataMember]
        public string _lock_room_sequential_no { get; set; }

        [DataMember]
        public string _lock_room_seria_no { get; set; }

        [DataMember]
        public int? _lock_type { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public int? _publish { get; set; }

        [DataMember]
        public int? _quiet { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _reverse_open { get; set; }

        [DataMember]
        public int? _road { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_service_state_code { get; set; }

        [DataMember]
        public string _room_state_code { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public int? _smokeless { get; set; }

        [DataMember]
        public string _toward { get; set; }

        [DataMember]
        public int? _window { get; set; }

        /// <summary>
        /// ExtensionData has no DataMember, so the serializer never writes or reads it; whatever
        /// the client stores there stays on the client.
        /// </summary>
        public string ExtensionData { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _guest_num { get; set; }

        /// <summary>
        /// _isChanged and _isDeleted are strings rather than flags, and their capital letters are
        /// part of the wire names, so the casing must be kept exactly.
        /// </summary>
        [DataMember]
        public string _isChanged { get; set; }

        [DataMember]
        public string _isDeleted { get; set; }

        [DataMember]
        public string _outside_line { get; set; }

        /// <summary>
        /// _room_state_inCode also keeps its mixed case as its wire name, and it is a separate
        /// member from _room_state_code.
        /// </summary>
        [DataMember]
        public string _room_state_inCode { get; set; }

        [DataMember]
        public string _tel_ext { get; set; }
    }

    [DataContract(Name = "TRRoomStateLog", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRRoomStateLog
    {
        [DataMember]
        public DateTime? _change_time { get; set; }

        /// <summary>
        /// _change_time_begin and _change_time_end are members in their own right beside
        /// _change_time; each is serialized separately and any of them may be null.
        /// </summary>
        [DataMember]
        public DateTime? _change_time_begin { get; set; }

        [DataMember]
        public DateTime? _change_time_end { get; set; }

        [DataMember]
        public string _clean_person { get; set; }

        [DataMember]
        public string _creater { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _is_continue_live { get; set; }

        [DataMember]
        public string _new_state { get; set; }

        [DataMember]
        public string _new_state2 { get; set; }

        [DataMember]
        public string _old_state { get; set; }

        [DataMember]
        public string _old_state1 { get; set; }

        [DataMember]
        public string _old_state2 { get; set; }

        [DataMember]
        public string _room_num { get; set; }

        [DataMember]
        public string _room_type { get; set; }

        [DataMember]
        public int? _top_count { get; set; }
    }

    [DataContract(Name = "TRRoomType", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRRoomType
    {
        /// <summary>
        /// Money members here are decimal?, but _next_deposit is a string while _first_deposit is
        /// decimal?, so a next deposit arrives as text and must be parsed before any arithmetic.
        /// </summary>
        [DataMember]
        public decimal? _agreement_price { get; set; }

        [DataMember]
        public int? _check_in_num { get; set; }

        [DataMember]
        public decimal? _first_deposit { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _hotel_name { get; set; }

        [DataMember]
        public decimal? _hours_price { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public decimal? _individual_price { get; set; }

        [DataMember]
        public string _information { get; set; }

        [DataMember]
        public decimal? _market_price { get; set; }

        [DataMember]
        public decimal? _mediation_price { get; set; }

        [DataMember]
        public decimal? _members_price { get; set; }

        [DataMember]
        public string _next_deposit { get; set; }

        [DataMember]
        public int? _over_reserve_num { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public int? _reservation { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public string _room_type_title { get; set; }
    }

    [DataContract(Name = "TRSpecialRoom", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRSpecialRoom
    {
        /// <summary>
        /// _breakfast_num is a string here but an int? in TRHourRoom, so copying between the two
        /// types needs a parse one way and a ToString the other.
        /// </summary>
        [DataMember]
        public string _breakfast_num { get; set; }

        [DataMember]
        public string _charge_way { get; set; }

        [DataMember]
        public DateTime? _end_time { get; set; }

        [DataMember]
        public int? _full_price_time { get; set; }

        [DataMember]
        public int? _half_price_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _is_top_flag { get; set; }

        [DataMember]
        public string _limit_logo { get; set; }

        [DataMember]
        public int? _ore_than_in { get; set; }

        /// <summary>
        /// _ore_than_price is a double? while the price records use decimal?, so moving it into a
        /// decimal field needs an explicit conversion; _ore_than_in and it keep their spelling as
        /// wire names.
        /// </summary>
        [DataMember]
        public double? _ore_than_price { get; set; }

        [DataMember]
        public DateTime? _out_time { get; set; }

        [DataMember]
        public string _plan_code { get; set; }

        [DataMember]
        public string _planname { get; set; }

        [DataMember]
        public DateTime? _start_time { get; set; }
    }

    [DataContract(Name = "TRSpecialRoomPrice", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Room")]
    public partial class TRSpecialRoomPrice
    {
        [DataMember]
        public decimal? _add_top_money { get; set; }

        [DataMember]
        public decimal? _add_unit_time_price { get; set; }

        [DataMember]
        public decimal? _deposit { get; set; }

        [DataMember]
        public decimal? _full_price { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public string _plan_code { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public decimal? _start_price { get; set; }
    }
}
