/*
 * Defines serializable data holders, with no logic beyond field-backed properties and a few
 * constructors that start lists empty, for the requests, responses and settings exchanged with
 * several outside systems, grouped by namespace. Where an integration has them, it uses the same
 * shape: a `request` class with one slot per request kind, a `Body` with one slot per response
 * kind, and a `Context` that wraps that `Body` with `result` and `resMessage` strings. The Base
 * namespaces name their request and response types without qualification only because of the using
 * directives here, so removing one breaks those classes. Every property reads and writes its own
 * private field, so field-based serialization of a [Serializable] type, as done by binary and data
 * contract serializers, writes the field names. The four [DataContract] classes write only their
 * [DataMember] fields, under the names given.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using MELREVIO.Server.Models.Hotel;
using MELREVIO.Server.NewModel.AlroNo.Request;
using MELREVIO.Server.NewModel.GuestControl.Request;
using MELREVIO.Server.NewModel.WeiWang.Request;
using MELREVIO.Server.NewModel.WeiWang.Response;
using MELREVIO.Server.NewModel.XieZhu.Request;
using MELREVIO.Server.NewModel.XieZhu.Response;

namespace MELREVIO.Server.NewModel.AlroNo.Base
{
    /// <summary>
    /// Holds at most one response object, a queryReserveRoomResp. Nothing here sets it, so it stays
    /// null until a caller or deserializer fills it.
    /// </summary>
    [Serializable]
    public class Body
    {
        private queryReserveRoomResp _query_reserve_room_resp;

        public queryReserveRoomResp queryReserveRoomResp
        {
            get { return _query_reserve_room_resp; }
            set { _query_reserve_room_resp = value; }
        }
    }

    /// <summary>
    /// Wraps a reply: `result` and `resMessage` are plain strings set by whoever builds it, and
    /// Body carries the payload. Nothing ties them together, so a Context can pair any result
    /// string with a filled Body or with a null one.
    /// </summary>
    [Serializable]
    public class Context
    {
        private Body _body;
        private string _res_message;
        private string _result;

        /// <summary>
        /// Body starts null, so reaching the payload through Context.Body.queryReserveRoomResp
        /// needs a null check at both levels.
        /// </summary>
        public Body Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public string resMessage
        {
            get { return _res_message; }
            set { _res_message = value; }
        }

        public string result
        {
            get { return _result; }
            set { _result = value; }
        }
    }

    /// <summary>
    /// Request envelope with a single reserveRoom slot, null until set. The type resolves through
    /// the using directive for the matching Request namespace, because this namespace sits beside
    /// that one rather than inside it.
    /// </summary>
    [Serializable]
    public class request
    {
        private reserveRoom _reserve_room;

        public reserveRoom reserveRoom
        {
            get { return _reserve_room; }
            set { _reserve_room = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.AlroNo.Request
{
    /// <summary>
    /// Six strings and no validation: flag, key and the rest pass through exactly as set, so any
    /// format or required-field rule is applied by the code that fills or reads them.
    /// </summary>
    [Serializable]
    public class reserveRoom
    {
        private string _flag;
        private string _hotelcode;
        private string _key;
        /// <summary>
        /// Kept separate from _orderno, so one object can name both a main order and an order.
        /// Nothing here requires either one or checks that they differ.
        /// </summary>
        private string _mainorderno;
        private string _orderno;
        private string _roomno;

        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string mainorderno
        {
            get { return _mainorderno; }
            set { _mainorderno = value; }
        }

        public string orderno
        {
            get { return _orderno; }
            set { _orderno = value; }
        }

        public string roomno
        {
            get { return _roomno; }
            set { _roomno = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.ApiPolice
{
    /// <summary>
    /// Settings record in which the network and numbered settings are each wrapped in a small class
    /// pairing a `display` string with a value, while DllName, TypeName and IsOpen are held
    /// directly. Every wrapped setting starts null, so reading for example Port.port on a new
    /// instance throws a NullReferenceException until Port is assigned.
    /// </summary>
    [Serializable]
    public class ApiPoliceType
    {
        private string _dll_name;
        private HotelId _hotel_id;
        private Ipaddress _ipaddress;
        /// <summary>
        /// A bool, not the string IsOpen used by GuestSystem and its peers in Common, so code
        /// copying between the two shapes has to convert. An unset value reads as false, never as
        /// null.
        /// </summary>
        private bool _is_open;
        /// <summary>
        /// Seven separately typed holders, Pamram1 to Pamram7, not a list. None can be reached by
        /// index, and adding an eighth needs a new class, field and property.
        /// </summary>
        private Pamram1 _pamram1;
        private Pamram2 _pamram2;
        private Pamram3 _pamram3;
        private Pamram4 _pamram4;
        private Pamram5 _pamram5;
        private Pamram6 _pamram6;
        private Pamram7 _pamram7;
        private Port _port;
        private string _type_name;

        public string DllName
        {
            get { return _dll_name; }
            set { _dll_name = value; }
        }

        /// <summary>
        /// The property shares its type's name. In this namespace HotelId means the class with
        /// display and hotelId, not the plain string HotelId that LockMobileSystem holds.
        /// </summary>
        public HotelId HotelId
        {
            get { return _hotel_id; }
            set { _hotel_id = value; }
        }

        public Ipaddress Ipaddress
        {
            get { return _ipaddress; }
            set { _ipaddress = value; }
        }

        public bool IsOpen
        {
            get { return _is_open; }
            set { _is_open = value; }
        }

        public Pamram1 Pamram1
        {
            get { return _pamram1; }
            set { _pamram1 = value; }
        }

        public Pamram2 Pamram2
        {
            get { return _pamram2; }
            set { _pamram2 = value; }
        }

        public Pamram3 Pamram3
        {
            get { return _pamram3; }
            set { _pamram3 = value; }
        }

        public Pamram4 Pamram4
        {
            get { return _pamram4; }
            set { _pamram4 = value; }
        }

        public Pamram5 Pamram5
        {
            get { return _pamram5; }
            set { _pamram5 = value; }
        }

        public Pamram6 Pamram6
        {
            get { return _pamram6; }
            set { _pamram6 = value; }
        }

        public Pamram7 Pamram7
        {
            get { return _pamram7; }
            set { _pamram7 = value; }
        }

        /// <summary>
        /// Typed by this namespace's Port class, which has a display and a port string. It is
        /// unrelated to the string Port properties in the Common namespace.
        /// </summary>
        public Port Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string TypeName
        {
            get { return _type_name; }
            set { _type_name = value; }
        }
    }

    /// <summary>
    /// Pairs a `display` string with a value string. The same two-field shape repeats in Ipaddress,
    /// Port and Pamram1 to Pamram7, each naming its value member after the class in lower case.
    /// </summary>
    [Serializable]
    public class HotelId
    {
        private string _display;
        private string _hotel_id;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string hotelId
        {
            get { return _hotel_id; }
            set { _hotel_id = value; }
        }
    }

    /// <summary>
    /// The address is a plain string that nothing here parses or checks, so a malformed value only
    /// fails where it is used.
    /// </summary>
    [Serializable]
    public class Ipaddress
    {
        private string _display;
        private string _ipaddress;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string ipaddress
        {
            get { return _ipaddress; }
            set { _ipaddress = value; }
        }
    }

    /// <summary>
    /// Same display-plus-value shape as HotelId. Pamram1 to Pamram7 share no base type or
    /// interface, so code that treats them alike must handle each type separately.
    /// </summary>
    [Serializable]
    public class Pamram1
    {
        private string _display;
        private string _pamram1;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string pamram1
        {
            get { return _pamram1; }
            set { _pamram1 = value; }
        }
    }

    /// <summary>
    /// Identical in shape to Pamram1. Only the class and value member names differ, and those names
    /// are what field- and property-based serializers write.
    /// </summary>
    [Serializable]
    public class Pamram2
    {
        private string _display;
        private string _pamram2;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string pamram2
        {
            get { return _pamram2; }
            set { _pamram2 = value; }
        }
    }

    [Serializable]
    public class Pamram3
    {
        private string _display;
        private string _pamram3;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string pamram3
        {
            get { return _pamram3; }
            set { _pamram3 = value; }
        }
    }

    [Serializable]
    public class Pamram4
    {
        private string _display;
        private string _pamram4;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string pamram4
        {
            get { return _pamram4; }
            set { _pamram4 = value; }
        }
    }

    [Serializable]
    public class Pamram5
    {
        private string _display;
        private string _pamram5;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string pamram5
        {
            get { return _pamram5; }
            set { _pamram5 = value; }
        }
    }

    [Serializable]
    public class Pamram6
    {
        private string _display;
        private string _pamram6;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string pamram6
        {
            get { return _pamram6; }
            set { _pamram6 = value; }
        }
    }

    /// <summary>
    /// Last of the seven numbered holders. Like the others it has no default, so
    /// ApiPoliceType.Pamram7 stays null until assigned.
    /// </summary>
    [Serializable]
    public class Pamram7
    {
        private string _display;
        private string _pamram7;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string pamram7
        {
            get { return _pamram7; }
            set { _pamram7 = value; }
        }
    }

    /// <summary>
    /// Six strings with no defaults, so any unset member stays null. No member of ApiPoliceType
    /// refers to this type.
    /// </summary>
    [Serializable]
    public class PoliceGuest
    {
        private string _archives_no;
        /// <summary>
        /// A single string. Nothing in this namespace relates it to the Pamram2 class.
        /// </summary>
        private string _expandpamram2;
        private string _gasthauscode;
        private string _guestid;
        private string _order_no;
        private string _police_no;

        public string ArchivesNo
        {
            get { return _archives_no; }
            set { _archives_no = value; }
        }

        public string Expandpamram2
        {
            get { return _expandpamram2; }
            set { _expandpamram2 = value; }
        }

        public string Gasthauscode
        {
            get { return _gasthauscode; }
            set { _gasthauscode = value; }
        }

        public string Guestid
        {
            get { return _guestid; }
            set { _guestid = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string PoliceNo
        {
            get { return _police_no; }
            set { _police_no = value; }
        }
    }

    /// <summary>
    /// The port is held as text, so no range such as 0 to 65535 is enforced here. A value like
    /// "8080" still has to be parsed before use.
    /// </summary>
    [Serializable]
    public class Port
    {
        private string _display;
        private string _port;

        public string display
        {
            get { return _display; }
            set { _display = value; }
        }

        public string port
        {
            get { return _port; }
            set { _port = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.Common
{
    /// <summary>
    /// Base settings record that ItvSystem extends. IsOpen is a string, not a bool, so callers
    /// compare or parse the text themselves, and null means it was never set.
    /// </summary>
    [Serializable]
    public class GuestSystem
    {
        private string _address;
        private string _hotel_code;
        private string _is_open;
        private string _parameter1;
        private string _parameter2;
        private string _parameter3;
        private string _parameter4;
        private string _type_name;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string IsOpen
        {
            get { return _is_open; }
            set { _is_open = value; }
        }

        /// <summary>
        /// Parameter1 to Parameter4 are fixed named slots, not a collection. No meaning is given to
        /// them here; each holds whatever text is assigned.
        /// </summary>
        public string Parameter1
        {
            get { return _parameter1; }
            set { _parameter1 = value; }
        }

        public string Parameter2
        {
            get { return _parameter2; }
            set { _parameter2 = value; }
        }

        public string Parameter3
        {
            get { return _parameter3; }
            set { _parameter3 = value; }
        }

        public string Parameter4
        {
            get { return _parameter4; }
            set { _parameter4 = value; }
        }

        public string TypeName
        {
            get { return _type_name; }
            set { _type_name = value; }
        }
    }

    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "IpadSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public class IpadSystem
    {
        /// <summary>
        /// DataContractSerializer writes only fields marked [DataMember], so the public properties
        /// below add nothing to the contract, and a new member needs its own marked field to go on
        /// the wire. The Namespace in the DataContract attribute is part of the element identity,
        /// so changing it stops a peer that expects the old namespace from matching.
        /// </summary>
        [DataMember(Name = "Address")]
        private string _address;
        [DataMember(Name = "HotelCode")]
        private string _hotelCode;
        [DataMember(Name = "IsOpen")]
        private string _isOpen;
        /// <summary>
        /// Port is text here, as in ItvSystem and NaviGationSystem, with no numeric check.
        /// </summary>
        [DataMember(Name = "Port")]
        private string _port;
        [DataMember(Name = "TypeName")]
        private string _typeName;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string HotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public string IsOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }

        public string Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }
    }

    /// <summary>
    /// Extends GuestSystem with Port, ChainID and GroupID. Field-based serializers also write the
    /// inherited private fields, so an ItvSystem carries all eight base values plus these three.
    /// GuestSystem has no Port of its own, so only the derived type can hold one.
    /// </summary>
    [Serializable]
    public class ItvSystem : GuestSystem
    {
        /// <summary>
        /// The properties spell ChainID and GroupID with a capital ID while the fields do not.
        /// Field-based output uses _chain_id and _group_id.
        /// </summary>
        private string _chain_id;
        private string _group_id;
        private string _port;

        public string Port
        {
            get { return _port; }
            set { _port = value; }
        }

        public string ChainID
        {
            get { return _chain_id; }
            set { _chain_id = value; }
        }

        public string GroupID
        {
            get { return _group_id; }
            set { _group_id = value; }
        }
    }

    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "LockMobileSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public class LockMobileSystem
    {
        /// <summary>
        /// Carries HotelCode and HotelId as two separate strings. Nothing relates them, so each
        /// must be filled on its own. All six fields, Tokenkey included, are DataMembers and appear
        /// in data contract output.
        /// </summary>
        [DataMember(Name = "Address")]
        private string _address;
        [DataMember(Name = "HotelCode")]
        private string _hotelCode;
        [DataMember(Name = "HotelId")]
        private string _hotelId;
        [DataMember(Name = "IsOpen")]
        private string _isOpen;
        [DataMember(Name = "Tokenkey")]
        private string _tokenkey;
        [DataMember(Name = "TypeName")]
        private string _typeName;

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string HotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public string HotelId
        {
            get { return _hotelId; }
            set { _hotelId = value; }
        }

        public string IsOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }

        public string Tokenkey
        {
            get { return _tokenkey; }
            set { _tokenkey = value; }
        }

        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }
    }

    /// <summary>
    /// Unlike GuestSystem, IsOpen here is a bool that defaults to false, so an unset flag reads as
    /// closed, not as null. The properties are declared in a different order from the fields, and
    /// field-based output follows the fields.
    /// </summary>
    [Serializable]
    public class NaviGationSystem
    {
        private string _address;
        private string _hotel_code;
        private bool _is_open;
        private string _port;
        private string _type_name;

        public bool IsOpen
        {
            get { return _is_open; }
            set { _is_open = value; }
        }

        public string TypeName
        {
            get { return _type_name; }
            set { _type_name = value; }
        }

        public string Address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string Port
        {
            get { return _port; }
            set { _port = value; }
        }
    }

    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "XiezhuSystem", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.Common")]
    public class XiezhuSystem
    {
        /// <summary>
        /// Holds a Url with Username and Password for one HotelCode. All six are DataMembers, so
        /// all six appear in serialized output. IsOpen is a string, as in GuestSystem, not a bool.
        /// </summary>
        [DataMember(Name = "HotelCode")]
        private string _hotelCode;
        [DataMember(Name = "IsOpen")]
        private string _isOpen;
        [DataMember(Name = "Password")]
        private string _password;
        [DataMember(Name = "TypeName")]
        private string _typeName;
        [DataMember(Name = "Url")]
        private string _url;
        [DataMember(Name = "Username")]
        private string _username;

        public string HotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public string IsOpen
        {
            get { return _isOpen; }
            set { _isOpen = value; }
        }

        public string Password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string TypeName
        {
            get { return _typeName; }
            set { _typeName = value; }
        }

        public string Url
        {
            get { return _url; }
            set { _url = value; }
        }

        public string Username
        {
            get { return _username; }
            set { _username = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.GuestControl.Base
{
    /// <summary>
    /// Unlike the Context classes in the other Base namespaces, this one has no Body, so a reply
    /// built with it carries only `result` and `resMessage`.
    /// </summary>
    [Serializable]
    public class Context
    {
        private string _res_message;
        private string _result;

        public string resMessage
        {
            get { return _res_message; }
            set { _res_message = value; }
        }

        public string result
        {
            get { return _result; }
            set { _result = value; }
        }
    }

    /// <summary>
    /// Room status record with one string per status and a nullable IsOpen, where null means the
    /// flag was not given, which differs from false. The status strings are free text, and nothing
    /// here limits them to a set of values.
    /// </summary>
    [Serializable]
    public class MessageByLidu
    {
        private string _check_out_state;
        private string _clear_status;
        private string _clothes_state;
        private string _dnd_status;
        private bool? _is_open;
        private string _room_no;
        private string _serve_state;
        private string _sos_state;

        /// <summary>
        /// The property names mix underscores and casing, as in CheckOut_state, DND_status and
        /// SOS_state. Serializers that map by property name use these exact spellings, so renaming
        /// one changes the key.
        /// </summary>
        public string CheckOut_state
        {
            get { return _check_out_state; }
            set { _check_out_state = value; }
        }

        public string Clear_status
        {
            get { return _clear_status; }
            set { _clear_status = value; }
        }

        public string Clothes_state
        {
            get { return _clothes_state; }
            set { _clothes_state = value; }
        }

        public string DND_status
        {
            get { return _dnd_status; }
            set { _dnd_status = value; }
        }

        public bool? IsOpen
        {
            get { return _is_open; }
            set { _is_open = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string Serve_state
        {
            get { return _serve_state; }
            set { _serve_state = value; }
        }

        public string SOS_state
        {
            get { return _sos_state; }
            set { _sos_state = value; }
        }
    }

    /// <summary>
    /// Request envelope holding one cardIdentificatioinrq, reached through the using directive for
    /// its Request namespace. It stays null until set.
    /// </summary>
    [Serializable]
    public class request
    {
        private cardIdentificatioinrq _card_identificatioinrq;

        public cardIdentificatioinrq cardIdentificatioinrq
        {
            get { return _card_identificatioinrq; }
            set { _card_identificatioinrq = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.GuestControl.Request
{
    /// <summary>
    /// Six strings. hotelCode is camel-cased while the rest are all lower case, and a
    /// property-based serializer writes these exact spellings. guestinfo and remark are free text
    /// with no length or format check.
    /// </summary>
    [Serializable]
    public class cardIdentificatioinrq
    {
        private string _guestflag;
        private string _guestinfo;
        private string _hotel_code;
        /// <summary>
        /// A plain string, like the other key members in the request classes. Nothing here builds
        /// or checks it.
        /// </summary>
        private string _key;
        private string _remark;
        private string _roomno;

        public string guestflag
        {
            get { return _guestflag; }
            set { _guestflag = value; }
        }

        public string guestinfo
        {
            get { return _guestinfo; }
            set { _guestinfo = value; }
        }

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string roomno
        {
            get { return _roomno; }
            set { _roomno = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.Hotel
{
    /// <summary>
    /// Check-in parameters in which almost every member is nullable, so null marks a value not
    /// supplied. DestineSource alone is a plain bool that reads false when unset, so false cannot
    /// be told from missing. Nothing orders StartTime and EndTime or ties them to Day or
    /// DestineDay.
    /// </summary>
    [Serializable]
    public class CheckInRoomPara
    {
        private int? _checkin_type;
        private int? _day;
        private int? _destine_day;
        private bool _destine_source;
        private DateTime? _end_time;
        private string _room_code;
        private string _room_no;
        private string _room_type_code;
        private DateTime? _start_time;

        public int? CheckinType
        {
            get { return _checkin_type; }
            set { _checkin_type = value; }
        }

        public int? Day
        {
            get { return _day; }
            set { _day = value; }
        }

        public int? DestineDay
        {
            get { return _destine_day; }
            set { _destine_day = value; }
        }

        public bool DestineSource
        {
            get { return _destine_source; }
            set { _destine_source = value; }
        }

        public DateTime? EndTime
        {
            get { return _end_time; }
            set { _end_time = value; }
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

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public DateTime? StartTime
        {
            get { return _start_time; }
            set { _start_time = value; }
        }
    }

    /// <summary>
    /// Event header with three child lists. None is created here, so each list property returns
    /// null until assigned, and code that adds to one must create it first. Each child type repeats
    /// EventCode and HotelCode, and nothing here keeps those in step with the parent.
    /// </summary>
    [Serializable]
    public class THEventMain
    {
        private string _creater;
        private DateTime? _create_time;
        private DateTime? _end_date;
        private string _event_code;
        private string _event_name;
        private string _event_type;
        private string _hotel_code;
        /// <summary>
        /// long? here, while THEventRoomPrice and THEventTarget use int? for their Id, so the three
        /// types do not share one id type.
        /// </summary>
        private long? _id;
        /// <summary>
        /// An int? rather than a bool, so it can hold any integer or null. Which values count as
        /// enabled is decided by the code that reads it.
        /// </summary>
        private int? _is_enable;
        private string _last_mod_person;
        private DateTime? _last_mod_time;
        private DateTime? _start_date;
        private List<THEventPointExchRoom> _th_event_point_exch_room;
        /// <summary>
        /// These two fields do not follow the underscore naming of the others, and htEventTarget
        /// backs the THEventTarget property. Field-based serializers write these exact field names,
        /// so renaming a field changes that output.
        /// </summary>
        private List<THEventRoomPrice> thEventRoomPrice;
        private List<THEventTarget> htEventTarget;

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

        public DateTime? EndDate
        {
            get { return _end_date; }
            set { _end_date = value; }
        }

        public string EventCode
        {
            get { return _event_code; }
            set { _event_code = value; }
        }

        public string EventName
        {
            get { return _event_name; }
            set { _event_name = value; }
        }

        public string EventType
        {
            get { return _event_type; }
            set { _event_type = value; }
        }

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public long? Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public int? IsEnable
        {
            get { return _is_enable; }
            set { _is_enable = value; }
        }

        public string LastModPerson
        {
            get { return _last_mod_person; }
            set { _last_mod_person = value; }
        }

        public DateTime? LastModTime
        {
            get { return _last_mod_time; }
            set { _last_mod_time = value; }
        }

        public DateTime? StartDate
        {
            get { return _start_date; }
            set { _start_date = value; }
        }

        public List<THEventPointExchRoom> THEventPointExchRoom
        {
            get { return _th_event_point_exch_room; }
            set { _th_event_point_exch_room = value; }
        }

        public List<THEventRoomPrice> THEventRoomPrice
        {
            get { return thEventRoomPrice; }
            set { thEventRoomPrice = value; }
        }

        public List<THEventTarget> THEventTarget
        {
            get { return htEventTarget; }
            set { htEventTarget = value; }
        }
    }

    /// <summary>
    /// One price row. Value is a decimal?, which keeps exact decimal amounts, and null means no
    /// value was given. EventPattern and CheckInType are int? codes with no meanings defined here.
    /// The properties are declared in a different order from the fields.
    /// </summary>
    [Serializable]
    public class THEventRoomPrice
    {
        private int? _check_in_type;
        private string _event_rule_code;
        private string _event_code;
        private int? _event_pattern;
        private string _hotel_code;
        private int? _id;
        private string _room_type_code;
        private decimal? _value;

        public string EventCode
        {
            get { return _event_code; }
            set { _event_code = value; }
        }

        public int? EventPattern
        {
            get { return _event_pattern; }
            set { _event_pattern = value; }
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

        public string RoomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }

        public decimal? Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public int? CheckInType
        {
            get { return _check_in_type; }
            set { _check_in_type = value; }
        }

        public string EventRuleCode
        {
            get { return _event_rule_code; }
            set { _event_rule_code = value; }
        }
    }

    /// <summary>
    /// Links an event, by EventCode, to a target named by TargetCode. TargetType is an int? whose
    /// values are not defined here.
    /// </summary>
    [Serializable]
    public class THEventTarget
    {
        private string _event_code;
        private string _hotel_code;
        private int? _id;
        private string _target_code;
        private int? _target_type;

        public string EventCode
        {
            get { return _event_code; }
            set { _event_code = value; }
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

        public string TargetCode
        {
            get { return _target_code; }
            set { _target_code = value; }
        }

        public int? TargetType
        {
            get { return _target_type; }
            set { _target_type = value; }
        }
    }

    /// <summary>
    /// Two message strings, RoomTip and RoomTypeTip, with lower-case fields and no underscore
    /// prefix. Both start null, and null and empty text both reach readers unchanged.
    /// </summary>
    [Serializable]
    public class VerifyRoomTypeNum
    {
        private string roomTip;
        private string roomTypeTip;

        public string RoomTip
        {
            get { return roomTip; }
            set { roomTip = value; }
        }

        public string RoomTypeTip
        {
            get { return roomTypeTip; }
            set { roomTypeTip = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.PingLianKeJi
{
    /// <summary>
    /// Despite the plural name, one instance holds a single person's five strings. Birthday is
    /// text, not a date, so it keeps whatever format the source supplied and readers must parse it.
    /// </summary>
    [Serializable]
    public class GuestList
    {
        private string _birthday;
        private string _doct_number;
        private string _mobile;
        private string _name;
        private string _sex;

        public string Birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }

        public string DoctNumber
        {
            get { return _doct_number; }
            set { _doct_number = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.RegisterApi
{
    /// <summary>
    /// price is a double?, unlike the string amounts in the request classes and the decimal? Value
    /// in THEventRoomPrice, so converting between them can lose exactness. checkType is a bool?
    /// with three states: true, false and null for unset. checkTime is a string, so no date parsing
    /// happens here.
    /// </summary>
    [Serializable]
    public class CheckInfo
    {
        private string _check_time;
        private bool? _check_type;
        private string _customer_name;
        private string _floor;
        private string _hotel_name;
        private string _id_card;
        private string _phone;
        private double? _price;
        private string _sn;
        private string _type;

        public string checkTime
        {
            get { return _check_time; }
            set { _check_time = value; }
        }

        public bool? checkType
        {
            get { return _check_type; }
            set { _check_type = value; }
        }

        public string customerName
        {
            get { return _customer_name; }
            set { _customer_name = value; }
        }

        public string floor
        {
            get { return _floor; }
            set { _floor = value; }
        }

        public string hotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public string idCard
        {
            get { return _id_card; }
            set { _id_card = value; }
        }

        public string phone
        {
            get { return _phone; }
            set { _phone = value; }
        }

        public double? price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string sn
        {
            get { return _sn; }
            set { _sn = value; }
        }

        public string type
        {
            get { return _type; }
            set { _type = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.TelVerifyLogin
{
    /// <summary>
    /// Seven strings grouped under groupCode and hotelCode. Nothing checks that hotelName matches
    /// hotelCode or that telPhone has any particular form.
    /// </summary>
    [Serializable]
    public class UserInfo
    {
        private string _group_code;
        private string _hotel_code;
        private string _hotel_name;
        private string _name;
        private string _profession;
        private string _secret;
        private string _tel_phone;

        public string groupCode
        {
            get { return _group_code; }
            set { _group_code = value; }
        }

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string hotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string profession
        {
            get { return _profession; }
            set { _profession = value; }
        }

        public string secret
        {
            get { return _secret; }
            set { _secret = value; }
        }

        public string telPhone
        {
            get { return _tel_phone; }
            set { _tel_phone = value; }
        }
    }

    /// <summary>
    /// `mobiles` is one string, not a list, so more than one number has to be packed into it in the
    /// form the receiver expects. This class neither splits nor joins it.
    /// </summary>
    [Serializable]
    public class VerifyInfo
    {
        private string _content;
        private string _mobiles;

        public string content
        {
            get { return _content; }
            set { _content = value; }
        }

        public string mobiles
        {
            get { return _mobiles; }
            set { _mobiles = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.ThirdMember
{
    /// <remarks>The client reads its members under these names, so they go on the wire by them.</remarks>
    [Serializable]
    [DataContract(Name = "Member", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.NewModel.ThirdMember")]
    public class Member
    {
        /// <summary>
        /// Money and Point are strings even though they hold amounts, so arithmetic needs a parse
        /// first, and a value such as "12.50" passes through unchanged. Only these two marked
        /// fields make up the contract.
        /// </summary>
        [DataMember(Name = "Money")]
        private string _money;
        [DataMember(Name = "Point")]
        private string _point;

        public string Money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string Point
        {
            get { return _point; }
            set { _point = value; }
        }
    }

    /// <summary>
    /// Status and Msg are plain strings with no fixed set of values. Unlike Member this is not a
    /// DataContract, so field-based serializers write it under its field names.
    /// </summary>
    [Serializable]
    public class MemberByBlance
    {
        private string _msg;
        private string _status;

        public string Msg
        {
            get { return _msg; }
            set { _msg = value; }
        }

        public string Status
        {
            get { return _status; }
            set { _status = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.TvSystemApi
{
    /// <summary>
    /// closeRoomTime is a string, so its date format is whatever the code filling it uses. roomId
    /// is the only other member.
    /// </summary>
    [Serializable]
    public class CommByCloseRoom
    {
        private string _close_room_time;
        private string _room_id;

        public string closeRoomTime
        {
            get { return _close_room_time; }
            set { _close_room_time = value; }
        }

        public string roomId
        {
            get { return _room_id; }
            set { _room_id = value; }
        }
    }

    /// <summary>
    /// All seven members, days and freeRoom included, are strings, so numeric values arrive
    /// unparsed. For example, days set to "3" stays the text "3" until a reader converts it.
    /// </summary>
    [Serializable]
    public class CommByOpenRoom
    {
        private string _days;
        private string _free_room;
        private string _open_room_time;
        private string _room_id;
        private string _team_name;
        private string _user_name;
        private string _user_sex;

        public string days
        {
            get { return _days; }
            set { _days = value; }
        }

        public string freeRoom
        {
            get { return _free_room; }
            set { _free_room = value; }
        }

        public string openRoomTime
        {
            get { return _open_room_time; }
            set { _open_room_time = value; }
        }

        public string roomId
        {
            get { return _room_id; }
            set { _room_id = value; }
        }

        public string teamName
        {
            get { return _team_name; }
            set { _team_name = value; }
        }

        public string userName
        {
            get { return _user_name; }
            set { _user_name = value; }
        }

        public string userSex
        {
            get { return _user_sex; }
            set { _user_sex = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.User
{
    /// <summary>
    /// Holds only HotelCode; no other detail is stored here.
    /// </summary>
    [Serializable]
    public class LivingGuest
    {
        private string _hotel_code;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    /// <summary>
    /// Despite the plural name, one instance is one record: a SpaceCode and SpaceTitle under a
    /// HotelCode.
    /// </summary>
    [Serializable]
    public class TWParkingLots
    {
        private string _hotel_code;
        private string _space_code;
        private string _space_title;

        public string HotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string SpaceCode
        {
            get { return _space_code; }
            set { _space_code = value; }
        }

        public string SpaceTitle
        {
            get { return _space_title; }
            set { _space_title = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.WeiWang.Base
{
    /// <summary>
    /// Response payload with seven slots, one per response type. Nothing here sets any of them, so
    /// a reader checks the slot for the reply it expects and should expect the rest to be null.
    /// memeberStoreActiveResp, orderInfoResp and queryBottomPriceResp build their lists in their
    /// own constructors, but queryRoomStatusResp does not.
    /// </summary>
    [Serializable]
    public class Body
    {
        private bookrqResp _bookrq_resp;
        private memberinfoResp _memberinfo_resp;
        /// <summary>
        /// The memeber spelling matches the request type quereMemeberStoreActive, and a
        /// property-based serializer writes the name exactly so.
        /// </summary>
        private memeberStoreActiveResp _memeber_store_active_resp;
        private orderInfoResp _order_info_resp;
        private payBookGoldResp _pay_book_gold_resp;
        private queryBottomPriceResp _query_bottom_price_resp;
        private queryRoomStatusResp _query_room_status_resp;

        public bookrqResp bookrqResp
        {
            get { return _bookrq_resp; }
            set { _bookrq_resp = value; }
        }

        public memberinfoResp memberinfoResp
        {
            get { return _memberinfo_resp; }
            set { _memberinfo_resp = value; }
        }

        public memeberStoreActiveResp memeberStoreActiveResp
        {
            get { return _memeber_store_active_resp; }
            set { _memeber_store_active_resp = value; }
        }

        public orderInfoResp orderInfoResp
        {
            get { return _order_info_resp; }
            set { _order_info_resp = value; }
        }

        public payBookGoldResp payBookGoldResp
        {
            get { return _pay_book_gold_resp; }
            set { _pay_book_gold_resp = value; }
        }

        public queryBottomPriceResp queryBottomPriceResp
        {
            get { return _query_bottom_price_resp; }
            set { _query_bottom_price_resp = value; }
        }

        public queryRoomStatusResp queryRoomStatusResp
        {
            get { return _query_room_status_resp; }
            set { _query_room_status_resp = value; }
        }
    }

    /// <summary>
    /// Same shape as the Context in the first Base namespace but bound to this namespace's Body.
    /// The two are distinct types, and neither can be assigned to the other.
    /// </summary>
    [Serializable]
    public class Context
    {
        private Body _body;
        private string _res_message;
        private string _result;

        public Body Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public string resMessage
        {
            get { return _res_message; }
            set { _res_message = value; }
        }

        public string result
        {
            get { return _result; }
            set { _result = value; }
        }
    }

    /// <summary>
    /// Eight request slots, all null until set. Nothing checks how many are filled, so an instance
    /// with two set holds and serializes both.
    /// </summary>
    [Serializable]
    public class request
    {
        private bookrq _bookrq;
        private cancelBookrq _cancel_bookrq;
        private payBookGold _pay_book_gold;
        private quereMemeberStoreActive _quere_memeber_store_active;
        private queryBottomPrice _query_bottom_price;
        private queryMember _query_member;
        private queryOrderInfo _query_order_info;
        private queryRoomStatus _query_room_status;

        public bookrq bookrq
        {
            get { return _bookrq; }
            set { _bookrq = value; }
        }

        public cancelBookrq cancelBookrq
        {
            get { return _cancel_bookrq; }
            set { _cancel_bookrq = value; }
        }

        public payBookGold payBookGold
        {
            get { return _pay_book_gold; }
            set { _pay_book_gold = value; }
        }

        public quereMemeberStoreActive quereMemeberStoreActive
        {
            get { return _quere_memeber_store_active; }
            set { _quere_memeber_store_active = value; }
        }

        public queryBottomPrice queryBottomPrice
        {
            get { return _query_bottom_price; }
            set { _query_bottom_price = value; }
        }

        public queryMember queryMember
        {
            get { return _query_member; }
            set { _query_member = value; }
        }

        public queryOrderInfo queryOrderInfo
        {
            get { return _query_order_info; }
            set { _query_order_info = value; }
        }

        public queryRoomStatus queryRoomStatus
        {
            get { return _query_room_status; }
            set { _query_room_status = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.WeiWang.Request
{
    /// <summary>
    /// Booking request with fifteen strings. Dates, prices and limits such as inDate, orderPrice
    /// and roomCreditLimit are text, so they are not parsed here, and nothing checks outDate
    /// against inDate.
    /// </summary>
    [Serializable]
    public class bookrq
    {
        private string _hotel_code;
        private string _in_date;
        private string _key;
        private string _member_code;
        private string _mobile;
        private string _name;
        private string _order_num;
        private string _order_price;
        private string _order_source;
        private string _order_type;
        private string _out_date;
        /// <summary>
        /// payBookGold has a reduceMoney string too. Nothing here subtracts either one from
        /// orderPrice or money.
        /// </summary>
        private string _reduce_money;
        private string _remark;
        private string _room_credit_limit;
        private string _room_type_code;

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string inDate
        {
            get { return _in_date; }
            set { _in_date = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string memberCode
        {
            get { return _member_code; }
            set { _member_code = value; }
        }

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string orderNum
        {
            get { return _order_num; }
            set { _order_num = value; }
        }

        public string orderPrice
        {
            get { return _order_price; }
            set { _order_price = value; }
        }

        public string orderSource
        {
            get { return _order_source; }
            set { _order_source = value; }
        }

        public string orderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public string outDate
        {
            get { return _out_date; }
            set { _out_date = value; }
        }

        public string reduceMoney
        {
            get { return _reduce_money; }
            set { _reduce_money = value; }
        }

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string roomCreditLimit
        {
            get { return _room_credit_limit; }
            set { _room_credit_limit = value; }
        }

        public string roomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }
    }

    /// <summary>
    /// Cancels by orderId, which shares only its name with bookrqResp.orderId. Nothing links the
    /// two objects.
    /// </summary>
    [Serializable]
    public class cancelBookrq
    {
        private string _hotel_code;
        private string _key;
        private string _order_id;

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string orderId
        {
            get { return _order_id; }
            set { _order_id = value; }
        }
    }

    /// <summary>
    /// Wraps a single hotelCode so that queryBottomPrice can carry a list of hotels.
    /// </summary>
    [Serializable]
    public class hotel
    {
        private string _hotel_code;

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }
    }

    /// <summary>
    /// Pays against an orderId, with money and reduceMoney as strings. No arithmetic is done here
    /// and neither value is checked against the other.
    /// </summary>
    [Serializable]
    public class payBookGold
    {
        private string _hotel_code;
        private string _key;
        private string _money;
        private string _order_id;
        private string _reduce_money;

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string orderId
        {
            get { return _order_id; }
            set { _order_id = value; }
        }

        public string reduceMoney
        {
            get { return _reduce_money; }
            set { _reduce_money = value; }
        }
    }

    /// <summary>
    /// The properties use underscore names such as hotel_code and type_code, where the other
    /// request classes use hotelCode. Property-based serializers write these exact names, and
    /// memeberStoreActiveDetail follows the same style.
    /// </summary>
    [Serializable]
    public class quereMemeberStoreActive
    {
        private string _activities_name;
        private string _activits_type;
        private string _hotel_code;
        private string _key;
        private string _type_code;

        public string activities_name
        {
            get { return _activities_name; }
            set { _activities_name = value; }
        }

        public string activits_type
        {
            get { return _activits_type; }
            set { _activits_type = value; }
        }

        public string hotel_code
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string type_code
        {
            get { return _type_code; }
            set { _type_code = value; }
        }
    }

    /// <summary>
    /// Covers several hotels at once through hotelList. The list is not created here, so a new
    /// instance has a null list and callers must assign one before adding hotels, unlike the
    /// response lists, which start empty.
    /// </summary>
    [Serializable]
    public class queryBottomPrice
    {
        private List<hotel> _hotel_list;
        private string _in_time;
        private string _key;

        public List<hotel> hotelList
        {
            get { return _hotel_list; }
            set { _hotel_list = value; }
        }

        public string inTime
        {
            get { return _in_time; }
            set { _in_time = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }
    }

    /// <summary>
    /// Carries mobile, openid and password strings with a flag. Which combination is used is not
    /// decided here, and all five pass through unchanged.
    /// </summary>
    [Serializable]
    public class queryMember
    {
        private string _flag;
        private string _key;
        private string _mobile;
        private string _openid;
        private string _password;

        public string flag
        {
            get { return _flag; }
            set { _flag = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string openid
        {
            get { return _openid; }
            set { _openid = value; }
        }

        public string password
        {
            get { return _password; }
            set { _password = value; }
        }
    }

    /// <summary>
    /// Filters by date range, hotel, member, order number and state, plus number and startCount.
    /// All are strings, so a beginDate after endDate or a non-numeric startCount is not caught
    /// here.
    /// </summary>
    [Serializable]
    public class queryOrderInfo
    {
        private string _begin_date;
        private string _end_date;
        private string _hotel_code;
        private string _key;
        private string _member_code;
        private string _number;
        private string _order_number;
        private string _order_state;
        private string _start_count;

        public string beginDate
        {
            get { return _begin_date; }
            set { _begin_date = value; }
        }

        public string endDate
        {
            get { return _end_date; }
            set { _end_date = value; }
        }

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string memberCode
        {
            get { return _member_code; }
            set { _member_code = value; }
        }

        public string number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string orderNumber
        {
            get { return _order_number; }
            set { _order_number = value; }
        }

        public string orderState
        {
            get { return _order_state; }
            set { _order_state = value; }
        }

        public string startCount
        {
            get { return _start_count; }
            set { _start_count = value; }
        }
    }

    /// <summary>
    /// Adds chainCode beside hotelCode. inDate and outDate are strings that this class never parses
    /// or compares.
    /// </summary>
    [Serializable]
    public class queryRoomStatus
    {
        private string _chain_code;
        private string _hotel_code;
        private string _in_date;
        private string _key;
        private string _out_date;
        private string _room_type_code;

        public string chainCode
        {
            get { return _chain_code; }
            set { _chain_code = value; }
        }

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string inDate
        {
            get { return _in_date; }
            set { _in_date = value; }
        }

        public string key
        {
            get { return _key; }
            set { _key = value; }
        }

        public string outDate
        {
            get { return _out_date; }
            set { _out_date = value; }
        }

        public string roomTypeCode
        {
            get { return _room_type_code; }
            set { _room_type_code = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.WeiWang.Response
{
    /// <summary>
    /// Reply to bookrq. Its orderId shares its name with the orderId members of cancelBookrq and
    /// payBookGold, but no type links them.
    /// </summary>
    [Serializable]
    public class bookrqResp
    {
        private string _in_date;
        private string _order_id;
        private string _room_type_code;
        private string _room_type_name;

        public string inDate
        {
            get { return _in_date; }
            set { _in_date = value; }
        }

        public string orderId
        {
            get { return _order_id; }
            set { _order_id = value; }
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

    /// <summary>
    /// Each entry carries its own hotelCode, so entries can be matched to
    /// queryBottomPrice.hotelList by code rather than by position. price is text.
    /// </summary>
    [Serializable]
    public class bottomPrice
    {
        private string _hotel_code;
        private string _price;

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string price
        {
            get { return _price; }
            set { _price = value; }
        }
    }

    /// <summary>
    /// Member record with fifteen strings. money, giftMoney and integral are text, not numbers, so
    /// adding a gift to a balance, for example, needs both parsed first.
    /// </summary>
    [Serializable]
    public class memberinfoResp
    {
        private string _card_number;
        private string _gift_money;
        private string _hotel_code;
        private string _id_number;
        private string _integral;
        private string _member_code;
        private string _member_type_code;
        private string _member_type_name;
        private string _mobile;
        private string _money;
        private string _name;
        private string _openid;
        private string _orderid;
        private string _password;
        private string _sex;

        public string cardNumber
        {
            get { return _card_number; }
            set { _card_number = value; }
        }

        public string giftMoney
        {
            get { return _gift_money; }
            set { _gift_money = value; }
        }

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string idNumber
        {
            get { return _id_number; }
            set { _id_number = value; }
        }

        public string integral
        {
            get { return _integral; }
            set { _integral = value; }
        }

        public string memberCode
        {
            get { return _member_code; }
            set { _member_code = value; }
        }

        public string memberTypeCode
        {
            get { return _member_type_code; }
            set { _member_type_code = value; }
        }

        public string memberTypeName
        {
            get { return _member_type_name; }
            set { _member_type_name = value; }
        }

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string money
        {
            get { return _money; }
            set { _money = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string openid
        {
            get { return _openid; }
            set { _openid = value; }
        }

        public string orderid
        {
            get { return _orderid; }
            set { _orderid = value; }
        }

        public string password
        {
            get { return _password; }
            set { _password = value; }
        }

        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
    }

    /// <summary>
    /// begin_time and end_time are strings, so whether a given moment falls inside the period is
    /// not decided here. The present_ amounts are text as well.
    /// </summary>
    [Serializable]
    public class memeberStoreActiveDetail
    {
        private string _activities_name;
        private string _begin_time;
        private string _end_time;
        private string _hotel_code;
        private string _present_amount;
        private string _present_mode;
        private string _present_point;
        private string _present_recharge;

        public string activities_name
        {
            get { return _activities_name; }
            set { _activities_name = value; }
        }

        public string begin_time
        {
            get { return _begin_time; }
            set { _begin_time = value; }
        }

        public string end_time
        {
            get { return _end_time; }
            set { _end_time = value; }
        }

        public string hotel_code
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string present_amount
        {
            get { return _present_amount; }
            set { _present_amount = value; }
        }

        public string present_mode
        {
            get { return _present_mode; }
            set { _present_mode = value; }
        }

        public string present_point
        {
            get { return _present_point; }
            set { _present_point = value; }
        }

        public string present_recharge
        {
            get { return _present_recharge; }
            set { _present_recharge = value; }
        }
    }

    /// <summary>
    /// The constructor starts the list empty so code can call Add at once. The setter still accepts
    /// null, and DataContractSerializer creates objects without running constructors, so after
    /// deserialization the list is whatever the input held, possibly null.
    /// </summary>
    [Serializable]
    public class memeberStoreActiveResp
    {
        private List<memeberStoreActiveDetail> _memeber_store_active_list;

        public memeberStoreActiveResp()
        {
            _memeber_store_active_list = new List<memeberStoreActiveDetail>();
        }

        public List<memeberStoreActiveDetail> memeberStoreActiveList
        {
            get { return _memeber_store_active_list; }
            set { _memeber_store_active_list = value; }
        }
    }

    /// <summary>
    /// One order in orderInfoResp. It has the same order fields as payBookGoldResp plus
    /// hotelAdress, hotelName, hotelTel and keepTime, where payBookGoldResp has keepDate instead.
    /// roomTyperCode is spelled the same in both, and that spelling is the serialized key.
    /// </summary>
    [Serializable]
    public class orderDetail
    {
        private string _begin_date;
        private string _end_date;
        private string _hotel_adress;
        private string _hotel_code;
        private string _hotel_name;
        private string _hotel_tel;
        private string _keep_time;
        private string _member_code;
        private string _order_count;
        private string _order_number;
        private string _order_source;
        private string _order_state;
        private string _order_time;
        private string _order_type;
        private string _room_credit_limit;
        private string _room_type_name;
        private string _room_typer_code;

        public string beginDate
        {
            get { return _begin_date; }
            set { _begin_date = value; }
        }

        public string endDate
        {
            get { return _end_date; }
            set { _end_date = value; }
        }

        public string hotelAdress
        {
            get { return _hotel_adress; }
            set { _hotel_adress = value; }
        }

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string hotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public string hotelTel
        {
            get { return _hotel_tel; }
            set { _hotel_tel = value; }
        }

        public string keepTime
        {
            get { return _keep_time; }
            set { _keep_time = value; }
        }

        public string memberCode
        {
            get { return _member_code; }
            set { _member_code = value; }
        }

        public string orderCount
        {
            get { return _order_count; }
            set { _order_count = value; }
        }

        public string orderNumber
        {
            get { return _order_number; }
            set { _order_number = value; }
        }

        public string orderSource
        {
            get { return _order_source; }
            set { _order_source = value; }
        }

        public string orderState
        {
            get { return _order_state; }
            set { _order_state = value; }
        }

        public string orderTime
        {
            get { return _order_time; }
            set { _order_time = value; }
        }

        public string orderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public string roomCreditLimit
        {
            get { return _room_credit_limit; }
            set { _room_credit_limit = value; }
        }

        public string roomTypeName
        {
            get { return _room_type_name; }
            set { _room_type_name = value; }
        }

        public string roomTyperCode
        {
            get { return _room_typer_code; }
            set { _room_typer_code = value; }
        }
    }

    /// <summary>
    /// Starts with an empty orderList, as memeberStoreActiveResp does. A reader should still test
    /// for null before Count, because the setter or a deserializer can leave the list null.
    /// </summary>
    [Serializable]
    public class orderInfoResp
    {
        private List<orderDetail> _order_list;

        public orderInfoResp()
        {
            _order_list = new List<orderDetail>();
        }

        public List<orderDetail> orderList
        {
            get { return _order_list; }
            set { _order_list = value; }
        }
    }

    /// <summary>
    /// Order state after a payment. It has no money members of its own, so the amounts paid are not
    /// echoed back in this type.
    /// </summary>
    [Serializable]
    public class payBookGoldResp
    {
        private string _begin_date;
        private string _end_date;
        private string _hotel_code;
        private string _keep_date;
        private string _member_code;
        private string _order_count;
        private string _order_number;
        private string _order_source;
        private string _order_state;
        private string _order_time;
        private string _order_type;
        private string _room_credit_limit;
        private string _room_type_name;
        private string _room_typer_code;

        public string beginDate
        {
            get { return _begin_date; }
            set { _begin_date = value; }
        }

        public string endDate
        {
            get { return _end_date; }
            set { _end_date = value; }
        }

        public string hotelCode
        {
            get { return _hotel_code; }
            set { _hotel_code = value; }
        }

        public string keepDate
        {
            get { return _keep_date; }
            set { _keep_date = value; }
        }

        public string memberCode
        {
            get { return _member_code; }
            set { _member_code = value; }
        }

        public string orderCount
        {
            get { return _order_count; }
            set { _order_count = value; }
        }

        public string orderNumber
        {
            get { return _order_number; }
            set { _order_number = value; }
        }

        public string orderSource
        {
            get { return _order_source; }
            set { _order_source = value; }
        }

        public string orderState
        {
            get { return _order_state; }
            set { _order_state = value; }
        }

        public string orderTime
        {
            get { return _order_time; }
            set { _order_time = value; }
        }

        public string orderType
        {
            get { return _order_type; }
            set { _order_type = value; }
        }

        public string roomCreditLimit
        {
            get { return _room_credit_limit; }
            set { _room_credit_limit = value; }
        }

        public string roomTypeName
        {
            get { return _room_type_name; }
            set { _room_type_name = value; }
        }

        public string roomTyperCode
        {
            get { return _room_typer_code; }
            set { _room_typer_code = value; }
        }
    }

    /// <summary>
    /// Starts with an empty bottomPriceList, so a reply for hotels with no prices still carries a
    /// list unless the setter replaces it with null.
    /// </summary>
    [Serializable]
    public class queryBottomPriceResp
    {
        private List<bottomPrice> _bottom_price_list;

        public queryBottomPriceResp()
        {
            _bottom_price_list = new List<bottomPrice>();
        }

        public List<bottomPrice> bottomPriceList
        {
            get { return _bottom_price_list; }
            set { _bottom_price_list = value; }
        }
    }

    /// <summary>
    /// Unlike the other list-holding responses it has no constructor, so the list starts null. The
    /// global:: prefix makes the lookup of forwardRoomState start at the root namespace, not
    /// relative to this one.
    /// </summary>
    [Serializable]
    public class queryRoomStatusResp
    {
        private List<global::MELREVIO.Server.Models.Room.forwardRoomState> _forward_room_state_list;

        public List<global::MELREVIO.Server.Models.Room.forwardRoomState> forwardRoomStateList
        {
            get { return _forward_room_state_list; }
            set { _forward_room_state_list = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.XieZhu.Base
{
    /// <summary>
    /// Starts guestList empty, like the list responses above, so a reply with no guests carries an
    /// empty list rather than null unless the setter is given null.
    /// </summary>
    [Serializable]
    public class Body
    {
        private List<guestDetail> _guest_list;

        public Body()
        {
            _guest_list = new List<guestDetail>();
        }

        public List<guestDetail> guestList
        {
            get { return _guest_list; }
            set { _guest_list = value; }
        }
    }

    /// <summary>
    /// A third Context with this shape, tied to this namespace's Body and distinct from the other
    /// two types.
    /// </summary>
    [Serializable]
    public class Context
    {
        private Body _body;
        private string _res_message;
        private string _result;

        public Body Body
        {
            get { return _body; }
            set { _body = value; }
        }

        public string resMessage
        {
            get { return _res_message; }
            set { _res_message = value; }
        }

        public string result
        {
            get { return _result; }
            set { _result = value; }
        }
    }

    /// <summary>
    /// Three request slots, guests, selectGuest and serviceMessage, each null until set and none
    /// checked against the others.
    /// </summary>
    [Serializable]
    public class request
    {
        private guests _guests;
        private selectGuest _select_guest;
        private serviceMessage _service_message;

        public guests guests
        {
            get { return _guests; }
            set { _guests = value; }
        }

        public selectGuest selectGuest
        {
            get { return _select_guest; }
            set { _select_guest = value; }
        }

        public serviceMessage serviceMessage
        {
            get { return _service_message; }
            set { _service_message = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.XieZhu.Request
{
    /// <summary>
    /// photho is a byte array, so the image travels inline with the other fields. The reply type
    /// guestDetail has no photho but adds cert_type, so copying guests into guestDetail loses the
    /// image, and copying the other way loses cert_type.
    /// </summary>
    [Serializable]
    public class guests
    {
        private string _address;
        private string _birthday;
        private string _car_no;
        private string _cert_no;
        private string _company;
        private string _email;
        private string _hobby;
        private string _mobile;
        private string _name;
        private string _nation;
        private string _nationality;
        /// <summary>
        /// The setter stores the caller's array as given, so later changes to that array show
        /// through this property.
        /// </summary>
        private byte[] _photho;
        private string _qq;
        private string _remark;
        private string _sex;
        private string _weixin;

        public string address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }

        public string car_no
        {
            get { return _car_no; }
            set { _car_no = value; }
        }

        public string cert_no
        {
            get { return _cert_no; }
            set { _cert_no = value; }
        }

        public string company
        {
            get { return _company; }
            set { _company = value; }
        }

        public string email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string hobby
        {
            get { return _hobby; }
            set { _hobby = value; }
        }

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string nation
        {
            get { return _nation; }
            set { _nation = value; }
        }

        public string nationality
        {
            get { return _nationality; }
            set { _nationality = value; }
        }

        public byte[] photho
        {
            get { return _photho; }
            set { _photho = value; }
        }

        public string qq
        {
            get { return _qq; }
            set { _qq = value; }
        }

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        public string weixin
        {
            get { return _weixin; }
            set { _weixin = value; }
        }
    }

    /// <summary>
    /// Order-change notice with twenty-five members, all strings except IDType, an int? whose codes
    /// are not defined here. CheckInDate, CheckOutDate and Price are text, so no date order or
    /// numeric check happens here.
    /// </summary>
    [Serializable]
    public class OrdernotifyChangeReq
    {
        private string _check_in_date;
        private string _check_out_date;
        private string _city_code;
        private string _city_name;
        private string _email;
        private string _hotel_group_id;
        private string _hotel_group_name;
        private string _hotel_id;
        private string _hotel_name;
        private string _id_no;
        private int? _id_type;
        private string _mobile;
        private string _name;
        private string _order_from;
        private string _order_no;
        private string _order_status;
        private string _order_status_desc;
        private string _pms_code;
        private string _price;
        private string _remark;
        private string _resrv_man;
        private string _room_no;
        private string _room_type;
        private string _room_type_desc;
        private string _sex;

        public string CheckInDate
        {
            get { return _check_in_date; }
            set { _check_in_date = value; }
        }

        public string CheckOutDate
        {
            get { return _check_out_date; }
            set { _check_out_date = value; }
        }

        public string CityCode
        {
            get { return _city_code; }
            set { _city_code = value; }
        }

        public string CityName
        {
            get { return _city_name; }
            set { _city_name = value; }
        }

        public string Email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string HotelGroupId
        {
            get { return _hotel_group_id; }
            set { _hotel_group_id = value; }
        }

        public string HotelGroupName
        {
            get { return _hotel_group_name; }
            set { _hotel_group_name = value; }
        }

        public string HotelId
        {
            get { return _hotel_id; }
            set { _hotel_id = value; }
        }

        public string HotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public string IDNo
        {
            get { return _id_no; }
            set { _id_no = value; }
        }

        public int? IDType
        {
            get { return _id_type; }
            set { _id_type = value; }
        }

        public string Mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string OrderFrom
        {
            get { return _order_from; }
            set { _order_from = value; }
        }

        public string OrderNo
        {
            get { return _order_no; }
            set { _order_no = value; }
        }

        public string OrderStatus
        {
            get { return _order_status; }
            set { _order_status = value; }
        }

        public string OrderStatusDesc
        {
            get { return _order_status_desc; }
            set { _order_status_desc = value; }
        }

        public string PMSCode
        {
            get { return _pms_code; }
            set { _pms_code = value; }
        }

        public string Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string ResrvMan
        {
            get { return _resrv_man; }
            set { _resrv_man = value; }
        }

        public string RoomNo
        {
            get { return _room_no; }
            set { _room_no = value; }
        }

        public string RoomType
        {
            get { return _room_type; }
            set { _room_type = value; }
        }

        public string RoomTypeDesc
        {
            get { return _room_type_desc; }
            set { _room_type_desc = value; }
        }

        public string Sex
        {
            get { return _sex; }
            set { _sex = value; }
        }
    }

    /// <summary>
    /// number and startcount are strings, so a non-numeric or negative value is not rejected here;
    /// the reader has to convert them.
    /// </summary>
    [Serializable]
    public class selectGuest
    {
        private string _number;
        private string _startcount;

        public string number
        {
            get { return _number; }
            set { _number = value; }
        }

        public string startcount
        {
            get { return _startcount; }
            set { _startcount = value; }
        }
    }

    /// <summary>
    /// Pairs a lower-case hotelcode with message text. Other request classes spell it hotelCode,
    /// and serializers that match by property name keep that difference.
    /// </summary>
    [Serializable]
    public class serviceMessage
    {
        private string _hotelcode;
        private string _message;

        public string hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public string message
        {
            get { return _message; }
            set { _message = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.XieZhu.Response
{
    /// <summary>
    /// Guest record held in Body.guestList. It mirrors guests but adds cert_type and has no photho
    /// member.
    /// </summary>
    [Serializable]
    public class guestDetail
    {
        private string _address;
        private string _birthday;
        private string _car_no;
        private string _cert_no;
        private string _cert_type;
        private string _company;
        private string _email;
        private string _hobby;
        private string _mobile;
        private string _name;
        private string _nation;
        private string _nationality;
        private string _qq;
        private string _remark;
        private string _sex;
        private string _weixin;

        public string address
        {
            get { return _address; }
            set { _address = value; }
        }

        public string birthday
        {
            get { return _birthday; }
            set { _birthday = value; }
        }

        public string car_no
        {
            get { return _car_no; }
            set { _car_no = value; }
        }

        public string cert_no
        {
            get { return _cert_no; }
            set { _cert_no = value; }
        }

        public string cert_type
        {
            get { return _cert_type; }
            set { _cert_type = value; }
        }

        public string company
        {
            get { return _company; }
            set { _company = value; }
        }

        public string email
        {
            get { return _email; }
            set { _email = value; }
        }

        public string hobby
        {
            get { return _hobby; }
            set { _hobby = value; }
        }

        public string mobile
        {
            get { return _mobile; }
            set { _mobile = value; }
        }

        public string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string nation
        {
            get { return _nation; }
            set { _nation = value; }
        }

        public string nationality
        {
            get { return _nationality; }
            set { _nationality = value; }
        }

        public string qq
        {
            get { return _qq; }
            set { _qq = value; }
        }

        public string remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string sex
        {
            get { return _sex; }
            set { _sex = value; }
        }

        public string weixin
        {
            get { return _weixin; }
            set { _weixin = value; }
        }
    }
}

namespace MELREVIO.Server.NewModel.ZhongHui
{
    /// <summary>
    /// Check-in notice with four strings, HtlConfirmNo, Orderid, Roomno and ZhhotelId. None is
    /// checked, so any of them may be null.
    /// </summary>
    [Serializable]
    public class OrderCheckInNoticeRQ
    {
        private string _htl_confirm_no;
        private string _orderid;
        private string _roomno;
        private string _zhhotel_id;

        public string HtlConfirmNo
        {
            get { return _htl_confirm_no; }
            set { _htl_confirm_no = value; }
        }

        public string Orderid
        {
            get { return _orderid; }
            set { _orderid = value; }
        }

        public string Roomno
        {
            get { return _roomno; }
            set { _roomno = value; }
        }

        public string ZhhotelId
        {
            get { return _zhhotel_id; }
            set { _zhhotel_id = value; }
        }
    }

    /// <summary>
    /// Givenname is a string array, so it can hold several names, and it starts null rather than
    /// empty. Starttime and Endtime are DateTime? values that are not compared here. Resstatus is a
    /// string, not the Orderstatus enum below, so callers map between the two themselves.
    /// </summary>
    [Serializable]
    public class OrderExamine
    {
        private DateTime? _endtime;
        private string[] _givenname;
        private string _hotelcode;
        private string _hotel_name;
        private string _orderid;
        private string _resid_type;
        private string _resstatus;
        private string _roomno;
        private string _roomtypecode;
        private DateTime? _starttime;
        private string _subname;
        private string _version;
        private string _zh_resid_value;

        public DateTime? Endtime
        {
            get { return _endtime; }
            set { _endtime = value; }
        }

        public string[] Givenname
        {
            get { return _givenname; }
            set { _givenname = value; }
        }

        public string Hotelcode
        {
            get { return _hotelcode; }
            set { _hotelcode = value; }
        }

        public string HotelName
        {
            get { return _hotel_name; }
            set { _hotel_name = value; }
        }

        public string Orderid
        {
            get { return _orderid; }
            set { _orderid = value; }
        }

        public string Resid_type
        {
            get { return _resid_type; }
            set { _resid_type = value; }
        }

        public string Resstatus
        {
            get { return _resstatus; }
            set { _resstatus = value; }
        }

        public string Roomno
        {
            get { return _roomno; }
            set { _roomno = value; }
        }

        public string Roomtypecode
        {
            get { return _roomtypecode; }
            set { _roomtypecode = value; }
        }

        public DateTime? Starttime
        {
            get { return _starttime; }
            set { _starttime = value; }
        }

        public string Subname
        {
            get { return _subname; }
            set { _subname = value; }
        }

        public string Version
        {
            get { return _version; }
            set { _version = value; }
        }

        public string ZHResid_value
        {
            get { return _zh_resid_value; }
            set { _zh_resid_value = value; }
        }
    }

    /// <summary>
    /// No explicit values, so members are numbered from 0 in declaration order: CheckedOut is 0,
    /// Confirmed is 3 and TUIN is 9. Inserting or reordering a member shifts every stored number
    /// after it. noshow and NoShow are separate members, 7 and 8, so a case-sensitive Enum.Parse
    /// maps "noshow" to 7 and "NoShow" to 8.
    /// </summary>
    public enum Orderstatus
    {
        CheckedOut,
        CheckIn,
        CheckInTel,
        Confirmed,
        DepartureRoom,
        Handled,
        InHouse,
        noshow,
        NoShow,
        TUIN
    }
}
