// Data types of Model as a service reference would generate them: the server types by data contract
// name and namespace with their fields as data members, and the client models, each with the members the parts use.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;

namespace Model
{
    public partial class HDepts : Model.HotelService.THDept
    {
        /// <summary>
        /// IsAddFlag and IsVisibility are plain auto-properties that start false, added on top of
        /// the members HDepts inherits from THDept.
        /// </summary>
        public bool IsAddFlag { get; set; }

        public bool IsVisibility { get; set; }
    }

    public partial class HRole : Model.HotelService.THRole
    {
        /// <summary>
        /// IsSelected starts false on every new HRole and is a plain auto-property, so changing it
        /// raises no notification of its own.
        /// </summary>
        public bool IsSelected { get; set; }
    }

    public partial class ModelsBase
    {
    }

    public partial class PutInGoods
    {
    }

    public partial class RoomInfoTemplateModel
    {
        public string RoomInfo { get; set; }
    }

    public partial class RoomMaxStateModel
    {
        /// <summary>
        /// The System.Windows types tie this model to WPF. An unset Visibility property holds the
        /// enum's default, Visible, so an element bound to it shows until code sets Collapsed or
        /// Hidden.
        /// </summary>
        public System.Windows.Visibility ChkRoomBtnVisibility { get; set; }

        public System.Windows.Media.Imaging.BitmapImage ImageSource { get; set; }

        public bool IsChkRoomBtnEnable { get; set; }

        /// <summary>
        /// RoomInfoList, OrderLogList, RoomLogList and _WardRoomStates are created per instance, so
        /// on a new model they are empty rather than null and callers can add to them at once;
        /// assigning null later undoes that.
        /// </summary>
        public List<object> RoomInfoList { get; set; } = new List<object>();

        public DateTime? _check_in_time { get; set; }

        public int _days { get; set; }

        public string _display { get; set; }

        /// <summary>
        /// Unlike _check_in_time, _due_check_out_time is not nullable, so an unset value reads as
        /// DateTime.MinValue; _price and _days likewise read 0 until set.
        /// </summary>
        public DateTime _due_check_out_time { get; set; }

        public string _is_handprice { get; set; }

        public string _market_type { get; set; }

        public string _medi_code { get; set; }

        public string _medi_name { get; set; }

        public string _member_acc_no { get; set; }

        public string _name { get; set; }

        public string _order_no { get; set; }

        public decimal _price { get; set; }

        public string _pu_name { get; set; }

        /// <summary>
        /// _quiet, _road, _smokeless and _window are strings here, while TRRoom carries them as
        /// int?, so copying from a room needs a conversion.
        /// </summary>
        public string _quiet { get; set; }

        public string _rela_code { get; set; }

        public string _road { get; set; }

        public string _room_code { get; set; }

        public string _room_no { get; set; }

        public string _room_state_code { get; set; }

        public string _room_type_code { get; set; }

        public string _room_type_title { get; set; }

        public string _smokeless { get; set; }

        public string _standard_name { get; set; }

        public string _standard_type { get; set; }

        public string _toward { get; set; }

        public string _unit_acc_no { get; set; }

        public string _window { get; set; }

        public string activity_code { get; set; }

        public string event_name { get; set; }

        public Model.UserService.TUReserve CurrentReserve { get; set; }

        public Model.UserService.TUReserveRoom CurrentReserveRoom { get; set; }

        public System.Windows.Visibility IsChangeMalePayBtnVisility { get; set; }

        public System.Windows.Visibility IsLfBtnVisility { get; set; }

        public System.Windows.Visibility IsTeamBtnVisibility { get; set; }

        public bool IsDirtyBtn { get; set; }

        public bool IsNeatBtn { get; set; }

        public string RoomPriceInfo { get; set; }

        public string RoomPriceTip { get; set; }

        public string _archives_no { get; set; }

        /// <summary>
        /// OrderLogList is an ObservableCollection and raises change notifications on Add and
        /// Remove, while RoomLogList is a plain List, so adding to the latter notifies no bindings.
        /// </summary>
        public ObservableCollection<Model.UserService.TUCheckInLog> OrderLogList { get; set; } = new ObservableCollection<Model.UserService.TUCheckInLog>();

        public List<Model.RoomService.TRRoomStateLog> RoomLogList { get; set; } = new List<Model.RoomService.TRRoomStateLog>();

        public ObservableCollection<Model.ForWardRoomsModel> _WardRoomStates { get; set; } = new ObservableCollection<Model.ForWardRoomsModel>();

    }

    public partial class RoomMinStateModel
    {
        public bool ChangRoomEnable { get; set; }

        public bool ChangeRoomStausEnable { get; set; }

        public bool CheckInEnable { get; set; }

        public bool CheckInHourEnable { get; set; }

        public System.Windows.Visibility ChkOkBtnVisibility { get; set; }

        public System.Windows.Visibility ChkRoomBtnVisibility { get; set; }

        public bool ContinueLiveEnable { get; set; }

        /// <summary>
        /// Unlike the collections beside it, ImageList has no initialiser and stays null until
        /// assigned.
        /// </summary>
        public ObservableCollection<Model.ImageTemplateModel> ImageList { get; set; }

        public bool IsBtnSpEnbale { get; set; }

        public bool IsChkOkBtnEnable { get; set; }

        public bool IsChkRoomBtnEnable { get; set; }

        public bool LfEnable { get; set; }

        /// <summary>
        /// Lived_Visibility, MinState_Visibility and Not_Lived_Visibility are bools, not Visibility
        /// values like ChkOkBtnVisibility, so binding them to Visibility needs a converter.
        /// </summary>
        public bool Lived_Visibility { get; set; }

        /// <summary>
        /// Every new RoomMinStateModel builds its own RoomMaxStateModel and RoomMediumStateModel,
        /// and that max model allocates its four collections in turn, so creating many min models
        /// creates all of these too.
        /// </summary>
        public Model.RoomMaxStateModel MaxStateModel { get; set; } = new Model.RoomMaxStateModel();

        public Model.RoomMediumStateModel MediumStateModel { get; set; } = new Model.RoomMediumStateModel();

        public bool MinState_Visibility { get; set; }

        public bool Not_Lived_Visibility { get; set; }

        public double RestoredHeight { get; set; }

        public double RestoredWidth { get; set; }

        public bool SetRoomManagerEnable { get; set; }

        public int TabSelectedIndex { get; set; }

        /// <summary>
        /// _Balance is the readable side; writing _yu_e stores into it, so whichever of the two is
        /// written last wins, and _yu_e itself cannot be read.
        /// </summary>
        public string _Balance { get; set; }

        /// <summary>The board row's balance state comes as yu_e.</summary>
        public string _yu_e { set { _Balance = value; } }

        public bool _IsOpen { get; set; }

        public string _building { get; set; }

        /// <summary>
        /// _due_check_out_time is a string here, whereas RoomMaxStateModel holds a DateTime under
        /// the same name.
        /// </summary>
        public string _due_check_out_time { get; set; }

        public string _first_value { get; set; }

        public string _floor { get; set; }

        public string _group_mark { get; set; }

        public int? _id { get; set; }

        public int? _lease { get; set; }

        public string _lock_room { get; set; }

        public string _market_type { get; set; }

        public string _name { get; set; }

        public string _order_no { get; set; }

        public string _order_type { get; set; }

        public string _rela_code { get; set; }

        public string _room_code { get; set; }

        public string _room_manage_remark { get; set; }

        public string _room_manage_state { get; set; }

        public string _room_no { get; set; }

        public string _room_service_state_code { get; set; }

        public string _room_state_code { get; set; }

        public string _room_type_code { get; set; }

        public string _room_type_title { get; set; }

        public string _sex { get; set; }

        public string _standard_type { get; set; }

        public string _state { get; set; }

        public string _yyd { get; set; }
    }

    [DataContract(Name = "RoomServiceModel", Namespace = "http://schemas.datacontract.org/2004/07/MELREVIO.Server.Models.Hotel")]
    public partial class RoomServiceModel
    {
    }

    public partial class WGoods
    {
    }
}
