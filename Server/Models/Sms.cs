/*
 * Declares six serializable data holders whose properties only read and write private fields, with
 * no logic linking one class to another. Every field is a string or a nullable value type, so
 * every member of a new instance is null until a caller assigns it. Template identifiers come in
 * different widths: TSField.TempletId and TSQueue.TemplateId are int?, while
 * TSTempletcontent.Templetid is long?. Moving an id between them needs an explicit conversion.
 */
using System;
using System.Collections.Generic;

namespace MELREVIO.Server.Models.Sms
{
    /// <summary>
    /// Stores three independent values. Nothing ties FieldName to FieldChinaName, and nothing
    /// checks that TempletId matches any TSTempletcontent row.
    /// </summary>
    [Serializable]
    public class TSField
    {
        private string _fieldchinaname;
        private string _field_name;
        private int? _templetid;

        public string FieldChinaName
        {
            get { return _fieldchinaname; }
            set { _fieldchinaname = value; }
        }

        public string FieldName
        {
            get { return _field_name; }
            set { _field_name = value; }
        }

        public int? TempletId
        {
            get { return _templetid; }
            set { _templetid = value; }
        }
    }

    /// <summary>
    /// All four values are strings, so arithmetic or numeric comparison needs parsing first. As
    /// text, "9" sorts after "10" because comparison goes character by character. IsOpen is a
    /// string too, not a bool, so the class does not fix which text counts as open.
    /// </summary>
    [Serializable]
    public class TSInfo
    {
        private string _id;
        private string _is_open;
        private string _msgAmount;
        private string _msg_total;

        public string Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string IsOpen
        {
            get { return _is_open; }
            set { _is_open = value; }
        }

        public string MsgAmount
        {
            get { return _msgAmount; }
            set { _msgAmount = value; }
        }

        public string MsgTotal
        {
            get { return _msg_total; }
            set { _msg_total = value; }
        }
    }

    /// <summary>
    /// Status and TemplateId are int?, so a stored row may have no status at all. A test such as
    /// Status == 0 yields false for null rather than throwing, because comparison with a null
    /// nullable is lifted.
    /// </summary>
    [Serializable]
    public class TSQueue
    {
        private string _content;
        private DateTime? _createtime;
        private string _hotel_code;
        private int? _id;
        private int? _status;
        private string _tel;
        private int? _templateid;
        /// <summary>
        /// WhereBegintime and WhereEndtime are independent nullable dates. Nothing keeps the begin
        /// value at or before the end value, and either may be null on its own.
        /// </summary>
        private DateTime? _where_begintime;
        private DateTime? _where_endtime;

        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        public DateTime? CreateTime
        {
            get { return _createtime; }
            set { _createtime = value; }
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

        public int? Status
        {
            get { return _status; }
            set { _status = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        public int? TemplateId
        {
            get { return _templateid; }
            set { _templateid = value; }
        }

        public DateTime? WhereBegintime
        {
            get { return _where_begintime; }
            set { _where_begintime = value; }
        }

        public DateTime? WhereEndtime
        {
            get { return _where_endtime; }
            set { _where_endtime = value; }
        }
    }

    /// <summary>
    /// Pairs an Account string with a HotelCode. Neither value is checked for presence or format.
    /// </summary>
    [Serializable]
    public class TSRegisterInfo
    {
        private string _account;
        private string _hotel_code;

        public string Account
        {
            get { return _account; }
            set { _account = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    /// <summary>
    /// IsSend and SendTime are int? rather than a bool and a DateTime. Any int, or null, is
    /// accepted, and the class imposes no range on either.
    /// </summary>
    [Serializable]
    public class TSTemplet
    {
        private int? _contentId;
        private string _hotel_code;
        private int? _id;
        private int? _is_send;
        private int? _sendtime;
        private string _tel;
        private int? _templet_code;

        public int? ContentId
        {
            get { return _contentId; }
            set { _contentId = value; }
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

        public int? IsSend
        {
            get { return _is_send; }
            set { _is_send = value; }
        }

        public int? SendTime
        {
            get { return _sendtime; }
            set { _sendtime = value; }
        }

        public string Tel
        {
            get { return _tel; }
            set { _tel = value; }
        }

        public int? TempletCode
        {
            get { return _templet_code; }
            set { _templet_code = value; }
        }
    }

    /// <summary>
    /// Stores template text as one string next to its name and two ids. Id is int? and Templetid is
    /// long?, and they are independent fields.
    /// </summary>
    [Serializable]
    public class TSTempletcontent
    {
        private string _content;
        private string _hotel_code;
        private int? _id;
        /// <summary>
        /// Copying Templetid into an int? member such as TSField.TempletId needs an explicit cast.
        /// A value above 2,147,483,647, for example 3,000,000,000, wraps to a negative number in an
        /// unchecked context and throws OverflowException in a checked one.
        /// </summary>
        private long? _templetid;
        private string _templetname;

        public string Content
        {
            get { return _content; }
            set { _content = value; }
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

        public long? Templetid
        {
            get { return _templetid; }
            set { _templetid = value; }
        }

        public string Templetname
        {
            get { return _templetname; }
            set { _templetname = value; }
        }
    }
}
