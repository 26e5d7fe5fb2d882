// Client models of the RoomManager part that Model's own types and service connects hand over.
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Model
{
    /// <summary>
    /// 楼栋/楼层: one entry of the building tree (a building has _parent_code "0", a floor its building's code).
    /// </summary>
    public class BuildingCategory : Model.UserService.TRBuilding
    {
    }

    /// <summary>
    /// One status mark of a room tile (预, 预离, 警告, 欠费, 租, 锁房, 房管, 打扫); the text picks the image.
    /// </summary>
    public class ImageTemplateModel
    {
        public string ImageSource { get; set; }
    }

    /// <summary>
    /// 远期房态: the states of one room over the coming days, one cell per day.
    /// </summary>
    public class ForWardRoomsModel
    {
        private ObservableCollection<FWRoomModel> _fwrRooms = new ObservableCollection<FWRoomModel>();

        public ObservableCollection<FWRoomModel> _FwrRooms
        {
            get { return _fwrRooms; }
            set { _fwrRooms = value; }
        }
    }

    /// <summary>
    /// One day's cell of a forward room state.
    /// </summary>
    public class FWRoomModel
    {
        public string _Content { get; set; }
    }

    /// <summary>
    /// 中房态: the middle-size tile of a room: the reservation holding it, its features and which buttons it offers.
    /// </summary>
    public class RoomMediumStateModel
    {
        private ObservableCollection<RoomInfoTemplateModel> _roomInfoList = new ObservableCollection<RoomInfoTemplateModel>();
        private ObservableCollection<ForWardRoomsModel> _wardRoomStates = new ObservableCollection<ForWardRoomsModel>();

        /// <summary>Guest name of the reservation holding the room.</summary>
        public string _name { get; set; }

        public string _mobile { get; set; }

        /// <summary>Shows the reservation block.</summary>
        public bool _yvisibility { get; set; }

        public string _toward { get; set; }

        public string _road { get; set; }

        public string _window { get; set; }

        public string _quiet { get; set; }

        public string _smokeless { get; set; }

        public ObservableCollection<RoomInfoTemplateModel> RoomInfoList
        {
            get { return _roomInfoList; }
            set { _roomInfoList = value; }
        }

        public ObservableCollection<ForWardRoomsModel> _WardRoomStates
        {
            get { return _wardRoomStates; }
            set { _wardRoomStates = value; }
        }

        /// <summary>The room's latest state changes.</summary>
        public List<Model.RoomService.TRRoomStateLog> RoomLogList { get; set; }

        public bool IsCheckinBtn { get; set; } = true;
        public bool IsReserveBtn { get; set; } = true;
        public bool IsDirtyBtn { get; set; } = true;
        public bool IsNeatBtn { get; set; } = true;
        public bool IsLockBtn { get; set; } = true;
        public bool IsAvailableBtn { get; set; } = true;
        public bool IsMaintainBtn { get; set; } = true;
        public bool IsRemarkBtn { get; set; } = true;
        public bool IsOtherBtn { get; set; } = true;
        public bool IsMakeCard { get; set; } = true;
        public bool IsDirtyBtn_Other { get; set; } = true;
        public bool IsLockBtn_Other { get; set; } = true;
        public bool IsAvailableBtn_Other { get; set; } = true;
        public bool IsMaintainBtn_Other { get; set; } = true;
        public bool IsRemarkBtn_Other { get; set; } = true;
    }
}

namespace Model.RoomModels
{
    /// <summary>
    /// 维修计划: one repair plan with its room's number and type, as a row of the repair-plan dialog.
    /// </summary>
    public class RepairPlanBusModel
    {
        public string _room_no { get; set; }

        public string _room_type_title { get; set; }

        public Model.RoomService.TRRepairPlan _RepairPlan { get; set; }
    }

    /// <summary>
    /// 房间管理信息: one room of the batch room-management list.
    /// </summary>
    public class RoomManageInfoModel
    {
        public int RoomID { get; set; }

        public string RoomCode { get; set; }

        public string RoomNo { get; set; }

        public string RoomType { get; set; }

        public string RoomState { get; set; }

        /// <summary>房间备注</summary>
        public string RoomComment { get; set; }

        /// <summary>房管信息</summary>
        public string RoomManageInfo { get; set; }

        public string BusinessAttrTitle { get; set; }

        /// <summary>Row style: "背景" highlights the row.</summary>
        public string AttrType { get; set; }

        /// <summary>Row text colour.</summary>
        public string Colors { get; set; }
    }
}

namespace Model.Properties
{
    /// <summary>The grid texts the room-management window hands to the control library's localization.</summary>
    public static class GridViewResources
    {
        public static System.Resources.ResourceManager ResourceManager { get; } =
            new System.Resources.ResourceManager("Model.Properties.GridViewResources", typeof(GridViewResources).Assembly);
    }
}
