using System;
using System.Runtime.Serialization;

namespace MELREVIO.Server.Models.Hotel
{
    /// <summary>Marker for paged query types; the server imports it by alias.</summary>
    public interface IPage
    {
    }
}

namespace MELREVIO.Server.NewModel.Hotel
{
    /// <summary>Guest-control settings of a hotel; the server imports it by alias.</summary>
    [Serializable]
    public class GuestControlModel
    {
    }
}

namespace MELREVIO.Server.NewModel.AlneRia
{
    /// <summary>Order states reported to the AlneRia channel.</summary>
    public enum Orderstatus
    {
        Leave
    }
}

namespace MELREVIO.Server.Models.Hotel
{
    /// <summary>A change-order slip of a stay (room, rate and money at the time of the change); CreateTime1/CreateTime2 bound a search.</summary>
    /// <remarks>The client reads its members under their PascalCase names, so they go on the wire by those names.</remarks>
    [Serializable]
    [DataContract(Name = "THChangeOrder", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public class THChangeOrder
    {
        [DataMember(Name = "CheckInTime")]
        private DateTime? _checkInTime;
        [DataMember(Name = "CheckMoney")]
        private decimal? _checkMoney;
        [DataMember(Name = "CheckName")]
        private string _checkName;
        [DataMember(Name = "ClassNo")]
        private string _classNo;
        [DataMember(Name = "ConsumeMoney")]
        private decimal? _consumeMoney;
        [DataMember(Name = "CreateTime")]
        private DateTime? _createTime;
        [DataMember(Name = "CreateTime1")]
        private DateTime? _createTime1;
        [DataMember(Name = "CreateTime2")]
        private DateTime? _createTime2;
        [DataMember(Name = "Creater")]
        private string _creater;
        [DataMember(Name = "CustomName")]
        private string _customName;
        [DataMember(Name = "DueCheckOutTime")]
        private DateTime? _dueCheckOutTime;
        [DataMember(Name = "HotelCode")]
        private string _hotelCode;
        [DataMember(Name = "OrderNo")]
        private string _orderNo;
        [DataMember(Name = "Price")]
        private decimal? _price;
        [DataMember(Name = "RoomChargeMoney")]
        private decimal? _roomChargeMoney;

        public DateTime? CheckInTime
        {
            get { return _checkInTime; }
            set { _checkInTime = value; }
        }

        public decimal? CheckMoney
        {
            get { return _checkMoney; }
            set { _checkMoney = value; }
        }

        public string CheckName
        {
            get { return _checkName; }
            set { _checkName = value; }
        }

        public string ClassNo
        {
            get { return _classNo; }
            set { _classNo = value; }
        }

        public decimal? ConsumeMoney
        {
            get { return _consumeMoney; }
            set { _consumeMoney = value; }
        }

        public DateTime? CreateTime
        {
            get { return _createTime; }
            set { _createTime = value; }
        }

        public DateTime? CreateTime1
        {
            get { return _createTime1; }
            set { _createTime1 = value; }
        }

        public DateTime? CreateTime2
        {
            get { return _createTime2; }
            set { _createTime2 = value; }
        }

        public string Creater
        {
            get { return _creater; }
            set { _creater = value; }
        }

        public string CustomName
        {
            get { return _customName; }
            set { _customName = value; }
        }

        public DateTime? DueCheckOutTime
        {
            get { return _dueCheckOutTime; }
            set { _dueCheckOutTime = value; }
        }

        public string HotelCode
        {
            get { return _hotelCode; }
            set { _hotelCode = value; }
        }

        public string OrderNo
        {
            get { return _orderNo; }
            set { _orderNo = value; }
        }

        public decimal? Price
        {
            get { return _price; }
            set { _price = value; }
        }

        public decimal? RoomChargeMoney
        {
            get { return _roomChargeMoney; }
            set { _roomChargeMoney = value; }
        }
    }

    /// <summary>A system setting of a hotel (table t_h_sys_config): code, value and display name.</summary>
    [Serializable]
    public class THSysConfig
    {
        private string _code;
        private string _hotel_code;
        private int? _is_link;
        private string _is_visible;
        private string _name;
        private string _remark;
        private string _value;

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

        public int? IsLink
        {
            get { return _is_link; }
            set { _is_link = value; }
        }

        public string IsVisible
        {
            get { return _is_visible; }
            set { _is_visible = value; }
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Remark
        {
            get { return _remark; }
            set { _remark = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }
}
