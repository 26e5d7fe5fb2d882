// What the CheckIn part needs of Model beyond the generated service references.
using System;
using System.Runtime.Serialization;

namespace Model.HotelService
{
    /// <summary>The parking registration as the account dialog takes it in the HotelService reference.</summary>
    [DataContract(Name = "TUParkingManagement", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.User")]
    public partial class TUParkingManagement
    {
        [DataMember]
        public string _archivesNo { get; set; }

        [DataMember]
        public int? _autoEntryAccount { get; set; }

        [DataMember]
        public string _carNo { get; set; }

        [DataMember]
        public int? _guestType { get; set; }

        [DataMember]
        public string _hotelCode { get; set; }

        [DataMember]
        public string _name { get; set; }

        [DataMember]
        public string _operator { get; set; }

        [DataMember]
        public string _orderNo { get; set; }

        [DataMember]
        public string _parkingLot { get; set; }

        [DataMember]
        public string _parkingNo { get; set; }

        [DataMember]
        public decimal? _parkingRate { get; set; }

        [DataMember]
        public int? _parkingType { get; set; }

        [DataMember]
        public DateTime? _pointTime { get; set; }

        [DataMember]
        public DateTime? _registerTime { get; set; }

        [DataMember]
        public string _roomCode { get; set; }

        [DataMember]
        public string _roomNo { get; set; }

        [DataMember]
        public string _shiftno { get; set; }

        [DataMember]
        public string _spacetitle { get; set; }

        [DataMember]
        public string _telNo { get; set; }

        [DataMember]
        public DateTime? _updateTime { get; set; }

        [DataMember]
        public DateTime? _validdate1 { get; set; }

        [DataMember]
        public DateTime? _validdate2 { get; set; }

        [DataMember]
        public long? id { get; set; }
    }
}

namespace Model.HotelModels
{
    public partial class Accounts
    {
        /// <summary>Unit price of the charge line.</summary>
        public decimal? Price { get; set; }
    }
}

namespace Model
{
    /// <summary>Base of the client-side row models: raises PropertyChanged for the bound views.</summary>
    public partial class ModelsBase : System.ComponentModel.INotifyPropertyChanged
    {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}

namespace Model.UserModels
{
    public partial class CheckInStandard
    {
        /// <summary>The standard's check-out mode (THStandard._out_room_model).</summary>
        public string OutRoomModel { get; set; }
    }

    /// <summary>An order picker's row (SearchAllOrderPage): the order the pickers' callers read is filled from the same row.</summary>
    public partial class OrderInfo : Model.ServiceConnect.IRowModel
    {
        public void FillFromRow(System.Collections.IDictionary row)
        {
            tUOrder = tUOrder ?? (Model.UserService.TUOrder)Model.ServiceConnect.Conv.FromRow(row, typeof(Model.UserService.TUOrder));
        }
    }
}
