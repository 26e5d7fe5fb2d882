// Data types of Model.MemberService as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.MemberService
{
    [DataContract(Name = "TMAmountPresentRule", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMAmountPresentRule
    {
        /// <summary>
        /// With no Name on DataMember, each property serializes under its own name, leading
        /// underscore and letter case included, so renaming a property stops it matching the
        /// server's member.
        /// </summary>
        [DataMember]
        public string _hotel_code { get; set; }

        /// <summary>
        /// Nullable members let an unset value travel as null instead of a default 0.
        /// </summary>
        [DataMember]
        public int? _id { get; set; }

        /// <summary>
        /// _point is a string here though the amount fields are int?; each type must match what the
        /// server's contract declares.
        /// </summary>
        [DataMember]
        public string _point { get; set; }

        [DataMember]
        public int? _present_amount { get; set; }

        [DataMember]
        public int? _present_begin { get; set; }

        /// <summary>
        /// Has the same long? type as TMStoreValueMode._id.
        /// </summary>
        [DataMember]
        public long? _store_value_mode_id { get; set; }
    }

    [DataContract(Name = "TMPointExchangeRule", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMPointExchangeRule
    {
        /// <summary>
        /// Held as long?, the same type as TMStoreValueMode._activitiesid, which is spelled without
        /// the separator; each keeps its own spelling on the wire.
        /// </summary>
        [DataMember]
        public long? _activities_id { get; set; }

        [DataMember]
        public string _exchange_type { get; set; }

        [DataMember]
        public string _gift_voucher { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        /// <summary>
        /// Unlike the other _id members, which are int? or long?, this one is a string.
        /// </summary>
        [DataMember]
        public string _id { get; set; }
    }

    [DataContract(Name = "TMStoreValueMode", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Member")]
    public partial class TMStoreValueMode
    {
        [DataMember]
        public long? _activitiesid { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public int? _present_mode { get; set; }

        /// <summary>
        /// A double?, while TUMember's money fields are decimal?.
        /// </summary>
        [DataMember]
        public double? _ratio { get; set; }
    }

    [DataContract(Name = "TUMember", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUMember
    {
        /// <summary>
        /// TUMember's data contract namespace ends in .User, not .Member, so it belongs to the
        /// server's user models even though the C# type sits in Model.MemberService;
        /// IMemberConsumeService sends it with a PageUtil in its paged searches.
        /// </summary>
        [DataMember]
        public string _acc_no { get; set; }

        [DataMember]
        public string _archives_no { get; set; }

        /// <summary>
        /// Money members are decimal? and point counts are int?.
        /// </summary>
        [DataMember]
        public decimal? _balance_s { get; set; }

        [DataMember]
        public string _card_no { get; set; }

        /// <summary>
        /// _CardNos is a separate member from _card_no, and since member names match
        /// case-sensitively, its capitals must stay.
        /// </summary>
        [DataMember]
        public string _CardNos { get; set; }

        [DataMember]
        public string _card_serial_no { get; set; }

        [DataMember]
        public string _class_no { get; set; }

        [DataMember]
        public decimal? _consume_money { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public decimal? _freeze_money { get; set; }

        [DataMember]
        public DateTime? _grant_date { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _intr_arch_no { get; set; }

        [DataMember]
        public DateTime? _invalid_date { get; set; }

        [DataMember]
        public int? _isgroup { get; set; }

        [DataMember]
        public int? _isissue { get; set; }

        [DataMember]
        public DateTime? _last_mod_time { get; set; }

        [DataMember]
        public int? _member_state { get; set; }

        [DataMember]
        public string _member_type { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _open_id { get; set; }

        [DataMember]
        public decimal? _overage { get; set; }

        [DataMember]
        public decimal? _overdraw_amount { get; set; }

        [DataMember]
        public string _password { get; set; }

        [DataMember]
        public decimal? _present { get; set; }

        [DataMember]
        public string _project_name { get; set; }

        [DataMember]
        public int? _remain_point { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _salesman { get; set; }

        [DataMember]
        public string _source { get; set; }

        [DataMember]
        public string _tel { get; set; }

        [DataMember]
        public decimal? _thirdmoney { get; set; }

        [DataMember]
        public string _thirdorder { get; set; }

        [DataMember]
        public int? _thirdscore { get; set; }

        [DataMember]
        public decimal? _total_consume { get; set; }

        [DataMember]
        public int? _total_exchange { get; set; }

        [DataMember]
        public decimal? _total_money { get; set; }

        [DataMember]
        public decimal? _total_recharge { get; set; }

        [DataMember]
        public int? _total_score { get; set; }

        [DataMember]
        public string _weixin { get; set; }

        [DataMember]
        public DateTime? _where_begintime { get; set; }

        [DataMember]
        public DateTime? _where_endtime { get; set; }

        /// <summary>
        /// PropertyChanged and creater have no DataMember, so they never go to or come from the
        /// server; PropertyChanged here is a string property, not an event.
        /// </summary>
        public string PropertyChanged { get; set; }

        public string creater { get; set; }
    }
}
