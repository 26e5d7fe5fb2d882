// Data types of Model.AutoChargingService as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.AutoChargingService
{
    [DataContract(Name = "TUOrder", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUOrder
    {
        /// <summary>
        /// Each DataMember without a Name goes on the wire under its property name, leading
        /// underscore included. With no Order set, the data contract serializer writes members
        /// alphabetically, so renaming a property changes the contract the server sees.
        /// </summary>
        [DataMember]
        public int? _account_to { get; set; }

        [DataMember]
        public string _activity_code { get; set; }

        [DataMember]
        public string _address { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        [DataMember]
        public DateTime? _arrivedate { get; set; }

        [DataMember]
        public string _breakfast { get; set; }

        /// <summary>
        /// _call_level is a short?, the only 16-bit member, so the wire value must fit that range
        /// or be null.
        /// </summary>
        [DataMember]
        public short? _call_level { get; set; }

        [DataMember]
        public string _cancel_auto { get; set; }

        [DataMember]
        public string _channel { get; set; }

        [DataMember]
        public DateTime? _check_in_time { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        /// <summary>
        /// _credit_limit is the only non-nullable amount: it always serializes as a number and is 0
        /// on a new instance. _gift_flash_limit, _price, _room_credit_limit and every date send
        /// null when unset.
        /// </summary>
        [DataMember]
        public decimal _credit_limit { get; set; }

        [DataMember]
        public string _cred_no { get; set; }

        [DataMember]
        public string _cred_type_code { get; set; }

        /// <summary>
        /// _days, _standard_type, _market_type, _member_acc_no, _unit_acc_no, _medi_code and
        /// _standard share their names, minus the underscore, with keys that
        /// HotelConnect.GetRoomDeposit puts in its stay dictionary.
        /// </summary>
        [DataMember]
        public int? _days { get; set; }

        [DataMember]
        public DateTime? _due_check_out_time { get; set; }

        [DataMember]
        public string _email { get; set; }

        [DataMember]
        public int? _free_talk { get; set; }

        [DataMember]
        public decimal? _gift_flash_limit { get; set; }

        [DataMember]
        public string _group_mark { get; set; }

        [DataMember]
        public string _guarantee_no { get; set; }

        /// <summary>
        /// _hotelcode has no underscore between its words, unlike the hotel_code key GetRoomDeposit
        /// sends, so these two names do not line up.
        /// </summary>
        [DataMember]
        public string _hotelcode { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _in_class_no { get; set; }

        [DataMember]
        public string _in_creater { get; set; }

        [DataMember]
        public string _in_order_no { get; set; }

        [DataMember]
        public string _in_state1 { get; set; }

        [DataMember]
        public string _in_state2 { get; set; }

        [DataMember]
        public string _invoice_no { get; set; }

        /// <summary>
        /// _is_handprice is an int? rather than a bool, so the wire carries a number or null.
        /// </summary>
        [DataMember]
        public int? _is_handprice { get; set; }

        [DataMember]
        public DateTime? _leavedate { get; set; }

        [DataMember]
        public string _market_type { get; set; }

        [DataMember]
        public string _medi_code { get; set; }

        [DataMember]
        public string _member_acc_no { get; set; }

        [DataMember]
        public string _name { get; set; }

        /// <summary>
        /// _need_breakfast is an int? and _breakfast a string; they are separate members on the
        /// wire.
        /// </summary>
        [DataMember]
        public int? _need_breakfast { get; set; }

        [DataMember]
        public string _order_no { get; set; }

        [DataMember]
        public string _order_source { get; set; }

        [DataMember]
        public string _order_type { get; set; }

        [DataMember]
        public string _others { get; set; }

        [DataMember]
        public string _park_no { get; set; }

        [DataMember]
        public decimal? _price { get; set; }

        [DataMember]
        public string _receptionist { get; set; }

        [DataMember]
        public string _rela_code { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _room_code { get; set; }

        [DataMember]
        public decimal? _room_credit_limit { get; set; }

        [DataMember]
        public string _room_manage_remark { get; set; }

        [DataMember]
        public string _room_manage_state { get; set; }

        [DataMember]
        public string _room_no { get; set; }

        [DataMember]
        public string _room_type_code { get; set; }

        [DataMember]
        public string _salesman { get; set; }

        [DataMember]
        public string _secrecy { get; set; }

        [DataMember]
        public string _spell { get; set; }

        [DataMember]
        public string _standard { get; set; }

        [DataMember]
        public int? _standard_type { get; set; }

        [DataMember]
        public string _third_order_no { get; set; }

        [DataMember]
        public string _unit_acc_no { get; set; }
    }
}
