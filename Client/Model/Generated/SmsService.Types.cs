// Data types of Model.SmsService as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model.SmsService
{
    [DataContract(Name = "PageUtil", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Utils")]
    public partial class PageUtil
    {
        /// <summary>
        /// DataMember sets no Name, so each property name, leading underscore included, is the
        /// element name in the message; renaming a property here stops it matching the server's
        /// PageUtil member.
        /// </summary>
        [DataMember]
        public int _pageIndex { get; set; }

        [DataMember]
        public int _pagesize { get; set; }

        [DataMember]
        public int _totalCount { get; set; }
    }

    public partial class SQueue
    {
        /// <summary>
        /// SQueue has no DataContract attribute, unlike the other types here; it pairs a TSQueue
        /// with a TemName string on the client side.
        /// </summary>
        public string TemName { get; set; }

        public Model.SmsService.TSQueue TsQueue { get; set; }
    }

    [DataContract(Name = "THHotel", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class THHotel
    {
        /// <summary>
        /// No DataMember sets an Order, so DataContractSerializer writes members in alphabetical
        /// order, not declaration order: _fax, _linkman, _remark and _web_addr appear among the
        /// others on the wire although declared last.
        /// </summary>
        [DataMember]
        public string _address { get; set; }

        /// <summary>
        /// byte[] members are written as base64 text in the XML message, so both logos add to the
        /// size of every THHotel sent, including the one passed to UpdateHotelSign.
        /// </summary>
        [DataMember]
        public byte[] _barcode_logo { get; set; }

        /// <summary>
        /// Nullable value-type members let an absent or nil element read back as null rather than 0
        /// or DateTime.MinValue.
        /// </summary>
        [DataMember]
        public int? _client_num { get; set; }

        [DataMember]
        public DateTime? _create_time { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public byte[] _hotel_logo { get; set; }

        /// <summary>
        /// _id is long? here, int? in TSTemplet and string in TSQueue; each member type must match
        /// the server's type for that contract or deserialization fails.
        /// </summary>
        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public string _link_code { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _qlyhotelcode { get; set; }

        [DataMember]
        public string _regcode { get; set; }

        [DataMember]
        public string _reserve_tel { get; set; }

        [DataMember]
        public DateTime? _service_date { get; set; }

        [DataMember]
        public string _sms_sign { get; set; }

        [DataMember]
        public string _tel { get; set; }

        [DataMember]
        public DateTime? _use_date { get; set; }

        [DataMember]
        public string _version { get; set; }

        [DataMember]
        public string _version_type { get; set; }

        [DataMember]
        public string _zhhotelcode { get; set; }

        [DataMember]
        public string _fax { get; set; }

        [DataMember]
        public string _linkman { get; set; }

        [DataMember]
        public string _remark { get; set; }

        [DataMember]
        public string _web_addr { get; set; }
    }

    [DataContract(Name = "TSField", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Sms")]
    public partial class TSField
    {
        /// <summary>
        /// Data contract name and namespace together identify a type on the wire; these SMS types
        /// use the Models.Sms namespace and THHotel uses Models.Hotel, so both parts must match the
        /// server exactly.
        /// </summary>
        [DataMember]
        public string _fieldchinaname { get; set; }

        [DataMember]
        public string _field_name { get; set; }

        [DataMember]
        public long? _templetid { get; set; }
    }

    [DataContract(Name = "TSInfo", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Sms")]
    public partial class TSInfo
    {
        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public string _is_open { get; set; }

        /// <summary>
        /// Every TSInfo member is a string, including _msgAmount and _msg_total, so any numeric
        /// reading of them is left to the code that uses them.
        /// </summary>
        [DataMember]
        public string _msgAmount { get; set; }

        [DataMember]
        public string _msg_total { get; set; }
    }

    [DataContract(Name = "TSQueue", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Sms")]
    public partial class TSQueue
    {
        [DataMember]
        public string _content { get; set; }

        [DataMember]
        public DateTime? _createtime { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public string _id { get; set; }

        [DataMember]
        public int? _status { get; set; }

        [DataMember]
        public string _tel { get; set; }

        [DataMember]
        public long? _templateid { get; set; }

        /// <summary>
        /// _where_begintime and _where_endtime are members of TSQueue itself, so the same object
        /// passed to SearchSQueue carries them alongside the row fields.
        /// </summary>
        [DataMember]
        public DateTime? _where_begintime { get; set; }

        [DataMember]
        public DateTime? _where_endtime { get; set; }
    }

    [DataContract(Name = "TSTemplet", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Sms")]
    public partial class TSTemplet
    {
        [DataMember]
        public long? _contentId { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        /// <summary>
        /// _id and _templet_code are int? here, while TSTempletcontent uses long? for _id and
        /// _templetid; values from one type do not always fit the other.
        /// </summary>
        [DataMember]
        public int? _id { get; set; }

        [DataMember]
        public int? _is_send { get; set; }

        [DataMember]
        public int? _sendtime { get; set; }

        [DataMember]
        public string _tel { get; set; }

        [DataMember]
        public int? _templet_code { get; set; }
    }

    [DataContract(Name = "TSTempletcontent", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Sms")]
    public partial class TSTempletcontent
    {
        [DataMember]
        public string _content { get; set; }

        [DataMember]
        public string _hotel_code { get; set; }

        [DataMember]
        public long? _id { get; set; }

        [DataMember]
        public long? _templetid { get; set; }

        [DataMember]
        public string _templetname { get; set; }
    }
}
