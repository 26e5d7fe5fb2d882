using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using Model.HotelModels;
using Model.HotelService;
using Model.UserModels;
using Model.UserService;

namespace RoomManager.Bussiness
{
    /// <summary>
    /// 续住/房管: one guest's stay in the stay-extension and in-room-management lists.
    /// </summary>
    public class ProlongLivedModel : INotifyPropertyChanged
    {
        private bool _isChecked;
        private bool _isOpenPop;
        private int? _pLiveCount;
        private DateTime? _pLiveDate;
        private string _selectRemark;
        private ObservableCollection<THBusinessRemark> _businessRemarkList = new ObservableCollection<THBusinessRemark>();

        public OrderRelaModel _UOrderRela { get; set; }

        public bool _IsChecked
        {
            get { return _isChecked; }
            set { _isChecked = value; OnPropertyChanged("_IsChecked"); }
        }

        /// <summary>Nights added.</summary>
        public int? _PLiveCount
        {
            get { return _pLiveCount; }
            set { _pLiveCount = value; OnPropertyChanged("_PLiveCount"); }
        }

        /// <summary>New due check-out time.</summary>
        public DateTime? _PLiveDate
        {
            get { return _pLiveDate; }
            set { _pLiveDate = value; OnPropertyChanged("_PLiveDate"); }
        }

        /// <summary>Remark items to pick from.</summary>
        public ObservableCollection<THBusinessRemark> _BusinessRemarkList
        {
            get { return _businessRemarkList; }
            set { _businessRemarkList = value; OnPropertyChanged("_BusinessRemarkList"); }
        }

        public string _SelectRemark
        {
            get { return _selectRemark; }
            set { _selectRemark = value; OnPropertyChanged("_SelectRemark"); }
        }

        /// <summary>Opens the remark picker.</summary>
        public bool _IsOpenPop
        {
            get { return _isOpenPop; }
            set { _isOpenPop = value; OnPropertyChanged("_IsOpenPop"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 团队: one group with its rooms and accounts, in group management.
    /// </summary>
    public class TeamBusModel : INotifyPropertyChanged
    {
        private ObservableCollection<OrderRelaModel> _orderRela;
        private ObservableCollection<Accounts> _actouns = new ObservableCollection<Accounts>();
        private bool _normalStandard;
        private bool _preferentialStandard;
        private bool _hourStandard;
        private string _selectMarketType;

        public TUTeamModel _uTeam { get; set; }

        /// <summary>The group's rooms.</summary>
        public ObservableCollection<OrderRelaModel> _OrderRela
        {
            get { return _orderRela; }
            set { _orderRela = value; OnPropertyChanged("_OrderRela"); }
        }

        /// <summary>The group's accounts.</summary>
        public ObservableCollection<Accounts> Actouns
        {
            get { return _actouns; }
            set { _actouns = value; OnPropertyChanged("Actouns"); }
        }

        public bool NormalStandard
        {
            get { return _normalStandard; }
            set { _normalStandard = value; OnPropertyChanged("NormalStandard"); }
        }

        public bool PreferentialStandard
        {
            get { return _preferentialStandard; }
            set { _preferentialStandard = value; OnPropertyChanged("PreferentialStandard"); }
        }

        public bool HourStandard
        {
            get { return _hourStandard; }
            set { _hourStandard = value; OnPropertyChanged("HourStandard"); }
        }

        public string SelectMarketType
        {
            get { return _selectMarketType; }
            set { _selectMarketType = value; OnPropertyChanged("SelectMarketType"); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
    }

    /// <summary>
    /// 房间单: the room sheet of the board.
    /// </summary>
    public class RoomModel
    {
    }

    /// <summary>
    /// Arguments of the board's notice to the store manager.
    /// </summary>
    public class CustomEventArgs : EventArgs
    {
    }
}

namespace RoomManager
{
    /// <summary>
    /// 换房方案: one way of pricing a room change (keep the old price, take the new room's price…).
    /// </summary>
    public class PlanModel
    {
        public string _Id { get; set; }

        public string _Plan { get; set; }
    }

    /// <summary>房态代码</summary>
    public static class RoomState
    {
        public const string VC = "VC";
        public const string VD = "VD";
        public const string OC = "OC";
        public const string OD = "OD";
        public const string OO = "OO";
    }

    /// <summary>Function codes of room management checked against the user's rights.</summary>
    public static class RoomManagementFunction
    {
        /// <summary>批量房态管理</summary>
        public const string TSQX0011 = "TSQX0011";
    }

    /// <summary>维修状态 as the repair-record filter shows it; the value is the plan's _state (-1 for all).</summary>
    public enum RepairState
    {
        全部 = -1,
        未开始 = 0,
        已完成 = 1,
        已取消 = 2,
        正在进行 = 3
    }

    /// <summary>State of a repair plan (TRRepairPlan._state).</summary>
    public enum TRRepairPlanState
    {
        未开始 = 0,
        已完成 = 1,
        已取消 = 2,
        正在进行 = 3
    }
}
