/*
 * Drives a form for creating or editing a time-based room plan (a "special room") together with
 * one price row for each room type. Refresh loads the standards and room types, builds
 * per-room-type prices from saved plan prices or room-type defaults, fills the hour and minute
 * pick lists and copies the plan's stored times and charge mode into the selections. On save,
 * ValPutInError validates the input and writes the selections back into TrSpecialRoom, and IsEdit
 * then chooses between saving a new plan and updating an existing one. After the plan itself, its
 * price list is saved, and OnNotfityViewEvent("special") tells the view to switch away.
 * TrSpecialRoom, SelectZCode and IsEdit must be set before Refresh is called, because Refresh
 * reads them.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using Common.ViewModelBase;
using Model;
using Model.HotelService;
using System.Collections.ObjectModel;
using Common.Command;
using System.Windows.Input;
using Model.ServiceConnect;
using Common;
using Common.Event;
using Model.HotelModels;
using Model.RoomService;
using Model.RoomModels;

namespace CheckInStandard.ViewModel
{
    /// <summary>
    /// Holds the plan being edited, the price rows and the time selections, and exposes Save and
    /// Cancel commands whose availability follows IsValid.
    /// </summary>
    public class AddSpecialVm : BaseViewModel
    {
        /// <summary>
        /// Only read by ValPutInError for hourly charging, where true sets _is_top_flag to 1 and
        /// false sets it to 0; it defaults to true.
        /// </summary>
        public bool IsAddFeeTop { get { return _IsAddFeeTop; } set { _IsAddFeeTop = value; RaisePropertyChanged("IsAddFeeTop"); } }
        private bool _IsAddFeeTop = true;
        public ObservableCollection<THStandard> StandardColl { get; set; }
        //开始
        public List<string> StartHourList { set; get; }
        public List<string> StartMinList { set; get; }
        //入住
        public List<string> OutHourList { set; get; }
        public List<string> OutMinList { set; get; }
        //结束
        public List<string> EndHourList { set; get; }
        public List<string> EndMinList { set; get; }
        //是否是验证的属性
        private List<string> ValidatedProperties = new List<string> { "_half_price_time", "_planname", "_full_price_time", "_ore_than_price" };
        //是否保存按钮可用
        public bool CanSave
        {
            // SaveCommand's CanExecute reads this, so the Save button stays disabled while any
            // validated field of TrSpecialRoom reports an error.
            get { return IsValid; }
        }
        /// <summary>
        /// False sends Save to SaveSepecial, which inserts a new plan and new price rows; true
        /// sends it to UpdateSepecial, which updates the plan and reuses the loaded price Ids.
        /// </summary>
        public bool IsEdit { get; set; }
        //特定房价格信息集合
        private ObservableCollection<RoomPriceModel> _SpecialRoomPriceModelList = new ObservableCollection<RoomPriceModel>();

        public AddSpecialVm()
        {
        }

        /// <summary>
        /// 刷新界面
        /// </summary>
        public void Refresh()
        {
            // Order matters: the minute lists must exist before any Cur*Hour setter runs, because
            // those setters fall back to the list's first entry, and InitDefult must run last,
            // because it reads StandardColl and TrSpecialRoom.
            GetStandard();
            GetSpesicalRoomList();
            //获取时间列表
            StartHourList = GetHourList();
            OutHourList = GetHourList();
            EndHourList = GetHourList();
            //获取分钟列表
            StartMinList = GetMinList();
            OutMinList = GetMinList();
            EndMinList = GetMinList();
            //初始化界面默认状态
            InitDefult();
        }

        /// <summary>
        /// 获取标准列表
        /// </summary>
        void GetStandard()
        {
            // The search result replaces the empty collection; index 0 is taken at once, so at
            // least one standard must come back or this throws.
            StandardColl = new ObservableCollection<THStandard>();
            StandardColl = HotelConnect.SearchHStandard(new THStandard());
            _curStandard = StandardColl[0];
        }

        //初始化界面默认状态
        void InitDefult()
        {
            // Each stored time becomes a two-digit string matching an entry in the 00–23 and 00–59
            // lists, e.g. 7:05 gives "07" and "05"; a null time gives "00". The backing fields are
            // set directly, so the setters' minute fallback does not run here.
            if (TrSpecialRoom._start_time != null)
            {
                int hour = Convert.ToDateTime(TrSpecialRoom._start_time).Hour;
                if (hour < 10)
                {
                    _curStartHour = "0" + hour;
                }
                else
                {
                    _curStartHour = hour.ToString();
                }

            }
            else
            {
                _curStartHour = "00";
            }
            // _limit_logo "1" turns the start/end limit on, and empty or missing turns it off (0);
            // ValPutInError writes the same "0"/"1" codes back.
            if (!string.IsNullOrWhiteSpace(TrSpecialRoom._limit_logo))
            {
                LimitGo = Convert.ToInt16(TrSpecialRoom._limit_logo);
            }
            else
            {
                LimitGo = 0;
            }
            if (TrSpecialRoom._start_time != null)
            {
                int min = Convert.ToDateTime(TrSpecialRoom._start_time).Minute;
                if (min < 10)
                {
                    _curStartMin = "0" + min;
                }
                else
                {
                    _curStartMin = min.ToString();
                }

            }
            else
            {
                _curStartMin = "00";
            }
            if (TrSpecialRoom._out_time != null)
            {
                int out_hour = Convert.ToDateTime(TrSpecialRoom._out_time).Hour;
                if (out_hour < 10)
                {
                    _curOutHour = "0" + out_hour;
                }
                else
                {
                    _curOutHour = out_hour.ToString();
                }
            }
            else
            {
                _curOutHour = "00";
            }
            if (TrSpecialRoom._out_time != null)
            {
                int out_min = Convert.ToDateTime(TrSpecialRoom._out_time).Minute;
                if (out_min < 10)
                {
                    _curOutMin = "0" + out_min;
                }
                else
                {
                    _curOutMin = out_min.ToString();
                }
            }
            else
            {
                _curOutMin = "00";
            }
            if (TrSpecialRoom._end_time != null)
            {
                int end_hour = Convert.ToDateTime(TrSpecialRoom._end_time).Hour;
                if (end_hour < 10)
                {
                    _curEndHour = "0" + end_hour;
                }
                else
                {
                    _curEndHour = end_hour.ToString();
                }
            }
            else
            {
                _curEndHour = "00";
            }
            if (TrSpecialRoom._end_time != null)
            {
                int end_min = Convert.ToDateTime(TrSpecialRoom._end_time).Minute;
                if (end_min < 10)
                {
                    _curEndMin = "0" + end_min;
                }
                else
                {
                    _curEndMin = end_min.ToString();
                }
            }
            else
            {
                _curEndMin = "00";
            }
            // BillingTypeList holds half-day ("2") at index 0 and hourly ("1") at index 1, so "1"
            // picks hourly and anything else falls back to half-day. Writing _billingType directly
            // skips the BillingType setter, so ValidatedProperties is left unchanged.
            if (TrSpecialRoom._charge_way == "1")
            {
                _billingType = BillingTypeList[1];
                BillType = true;
            }
            else if (TrSpecialRoom._charge_way == "2")
            {
                _billingType = BillingTypeList[0];
                BillType = false;
            }
            else
            {
                _billingType = BillingTypeList[0];
                BillType = false;
            }
            // Resets the selected standard to the first one on every refresh, whatever was chosen
            // earlier.
            CurStandard = StandardColl[0];
        }

        /// <summary>
        /// Validation runs first because it also writes the selected times, the charge mode and, if
        /// missing, a new plan code into TrSpecialRoom before the server call.
        /// </summary>
        void Save()
        {
            if (!ValPutInError())
            {
                return;
            }
            if (!IsEdit)//新增
            {
                SaveSepecial();
            }
            else
            {
                UpdateSepecial();
            }

        }

        /// <summary>
        /// 修改特定房
        /// </summary>
        void UpdateSepecial()
        {

            try
            {
                // ERROR0 and ERROR2 stop the update before prices are touched; any other result
                // counts as success. An exception from the price save is rethrown there and ends
                // up in this catch.
                string result = RoomConnect.UpdateRSpecialRoom(TrSpecialRoom);
                if (result.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });//该名称已用于其它记录、特定房修改失败
                    return;
                }
                else if (result.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR2 });//特定房修改失败
                    return;
                }
                else
                {
                    // Sends SpecialRoomPriceModelList as loaded, so rows keep their Ids and plan
                    // codes; the view is notified only when that save succeeds.
                    SaveSepecialPrice();//修改特定房价格
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.EXCEPTION });//远程调用失败
            }
        }
        /// <summary>
        /// 保存特定房
        /// </summary>
        void SaveSepecial()
        {
            try
            {
                // A new plan is saved first so its _plan_code, set during validation, exists
                // before price rows point to it.
                string result = RoomConnect.SaveRSpecialRoom(TrSpecialRoom);
                if (result.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });//该名称已用于其它记录、特定房保存失败
                    return;
                }
                else if (result.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR2 });//特定房保存失败
                    return;
                }
                else
                {
                    // Each row's Id is cleared and its Code set to the new plan code, so every
                    // room type is stored as a new price row of this plan. The items are changed
                    // in place, so SpecialRoomPriceModelList shows the same values.
                    ObservableCollection<RoomPriceModel> u_roomlist = new ObservableCollection<RoomPriceModel>();
                    foreach (RoomPriceModel item in SpecialRoomPriceModelList)
                    {
                        item.Id = null;
                        item.Code = TrSpecialRoom._plan_code;
                        u_roomlist.Add(item);
                    }

                    SaveSepecialPrice(u_roomlist);//保存特定房价格
                    // Runs once the price call returns without throwing, even when that call
                    // showed ERROR0 or ERROR2 instead of success.
                    OnNotfityViewEvent(new ShowEventArgs("special"));
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.EXCEPTION });//远程调用失败
            }
        }

        /// <summary>
        /// 特定房类型信息
        /// </summary>
        void GetSpesicalRoomList()
        {
            //取得所有房类型
            TRRoomType[] roomTypeListArray = RoomConnect.SearchRRoomType(new TRRoomType());
            //根据特定房编码查询特定房价格信息
            TRSpecialRoomPrice[] specialPriceArray = RoomConnect.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { _plan_code = SelectZCode });
            // With no plan code selected, the price query above is replaced by one using an empty
            // filter.
            if (SelectZCode == null)
            {
                specialPriceArray = RoomConnect.SearchRSpecialRoomPrice(new TRSpecialRoomPrice());
            }

            //添加房价到集合
            SpecialRoomPriceModelList.Clear();
            // Builds exactly one row for each room type, in room-type order; price records with no
            // matching room type are dropped.
            foreach (var trRoomType in roomTypeListArray)
            {
                RoomPriceModel pModel = new RoomPriceModel();
                pModel.RoomTypeCode = trRoomType._room_type_code;
                pModel.RoomTypeName = trRoomType._room_type_title;
                // The first saved price whose _room_code equals the room type code wins, so if
                // there are duplicates the later ones are ignored.
                var specMode = specialPriceArray.FirstOrDefault(x => x._room_code == trRoomType._room_type_code);
                if (specMode == null)
                {
                    pModel.Code = SelectZCode;
                    pModel.FullPrice = trRoomType._individual_price.Value;
                    // With no saved price, defaults come from the room type: full price and cap
                    // both equal the individual price, the start price is half of it (e.g. 180
                    // gives 90), and Id stays null so the row is saved as new.
                    pModel.StartPrice = trRoomType._individual_price.Value * 0.5M;
                    pModel.AddUnitTimePrice = trRoomType._hours_price.Value;
                    pModel.AddTopMoney = trRoomType._individual_price.Value;
                    pModel.AdvanceRoomFee = RoomPriceModel.GetAdvanceRoomFee(trRoomType._individual_price.Value);
                    pModel.Id = null;
                }
                else
                {
                    pModel.Code = specMode._plan_code;
                    // Saved values are copied with .Value, so these nullable fields must have
                    // values for every matching record or this throws.
                    pModel.FullPrice = specMode._full_price.Value;
                    pModel.StartPrice = specMode._start_price.Value;
                    pModel.AddUnitTimePrice = specMode._add_unit_time_price.Value;
                    pModel.AddTopMoney = specMode._add_top_money.Value;
                    pModel.AdvanceRoomFee = specMode._deposit.Value;
                    pModel.Id = specMode._id.Value;
                    pModel.HotelCode = specMode._hotel_code;
                    pModel.LastModTime = specMode._last_mod_time.Value;
                    pModel.Remark = specMode._remark;
                }
                SpecialRoomPriceModelList.Add(pModel);
            }
        }


        /// <summary>
        /// 保存房价
        /// </summary>
        /// <param name="u_roomlist"></param>
        void SaveSepecialPrice(ObservableCollection<RoomPriceModel> u_roomlist)
        {
            try
            {
                // Success is shown here, but notifying the view is left to the caller,
                // SaveSepecial. Exceptions pass through to the caller's catch.
                string result = RoomConnect.SaveRSpecialRoomPrice(u_roomlist);
                if (result.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });//房价代码已被使用，特定房失败
                    return;
                }
                else if (result.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR2 });//特定房保存失败
                    return;
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS});//特定房保存成功
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        void SaveSepecialPrice()
        {
            try
            {
                // Same result handling as the overload above, except that this one also notifies
                // the view itself on success.
                string result = RoomConnect.SaveRSpecialRoomPrice(SpecialRoomPriceModelList);
                if (result.Equals(Constants.ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR0 });//房价代码已被使用，特定房失败
                    return;
                }
                else if (result.Equals(Constants.ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ERROR2 });//特定房保存失败
                    return;
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.SUCCESS });//特定房保存成功
                    OnNotfityViewEvent(new ShowEventArgs("special"));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 输入验证
        /// </summary>
        /// <returns></returns>
        bool ValPutInError()
        {
            // Checks the name first; until it passes, nothing in TrSpecialRoom is modified.
            if (string.IsNullOrWhiteSpace(TrSpecialRoom._planname))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.NAMENOTNULL });//名称不能为空
                return false;
            }
            // Only the date comes from today, formatted yy-MM-dd; hour and minute come from the
            // selections, e.g. "08" and "30" give today at 08:30:00. The out time is written
            // whether or not the plan has a time limit.
            DateTime time = Convert.ToDateTime(string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), CurOutHour, CurOutMin));
            TrSpecialRoom._out_time = time;
            // Fields are written as checks pass, so a later false return can leave TrSpecialRoom
            // partly updated with the new out time and limit code.
            if (LimitGo == 0)//不限时 进出时间置空
            {
                TrSpecialRoom._limit_logo = "0";
                TrSpecialRoom._start_time = null;
                TrSpecialRoom._end_time = null;
            }
            else
            {
                TrSpecialRoom._limit_logo = "1";
                if (string.IsNullOrWhiteSpace(CurStartHour))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ADDZDFSTARTHOURNOTNULL });//并限时,起始时间小时不能为空
                    return false;
                }

                if (string.IsNullOrWhiteSpace(CurStartMin))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ADDZDFSTARTMINNOTNULL });//并限时,起始时间分钟不能为空
                    return false;
                }

                if (string.IsNullOrWhiteSpace(CurEndHour))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ADDZDFENDHOURNOTNULL });//并限时,结束时间小时不能为空
                    return false;
                }

                if (string.IsNullOrWhiteSpace(CurEndMin))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.ADDZDFENDMINNOTNULL });//并限时,结束时间分钟不能为空 
                    return false;
                }
                // Start and end use the same today-plus-selection pattern as the out time; nothing
                // checks that the end comes after the start.
                time = Convert.ToDateTime(string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), CurStartHour, CurStartMin));
                TrSpecialRoom._start_time = time;
                time = Convert.ToDateTime(string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), CurEndHour, CurEndMin));
                TrSpecialRoom._end_time = time;
            }
            // Lifted comparison on the nullable times is false when either side is null, so the
            // rule only applies when both are set, e.g. half 5 and full 3 fails.
            if (TrSpecialRoom._half_price_time > TrSpecialRoom._full_price_time && TrSpecialRoom._half_price_time != null && TrSpecialRoom._full_price_time != null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = Constants.TIMECOMPARE });//半价时间不能大于全价时间 
                return false;
            }
            //收费方式
            switch (BillingType.BillType)
            {
                // Hourly charging also records whether the fee is capped from IsAddFeeTop;
                // half-day leaves _is_top_flag as it was, and any other BillType leaves
                // _charge_way unchanged.
                case "1"://计时
                    TrSpecialRoom._charge_way = "1";
                    if (IsAddFeeTop)
                    {
                        TrSpecialRoom._is_top_flag = 1;
                    }
                    else
                    {
                        TrSpecialRoom._is_top_flag = 0;
                    }
                    break;
                case "2"://半天
                    TrSpecialRoom._charge_way = "2";
                    break;
            }
            // A plan code is fetched only when none exists yet, so an edited plan keeps its code
            // and a new plan gets a serial number from the server before saving.
            if (string.IsNullOrWhiteSpace(TrSpecialRoom._plan_code))
            {
                try
                {
                    TrSpecialRoom._plan_code = WareHouseConnect.GetSerialNo(Constants.HTSF);
                }
                catch (Exception)
                {
                    throw;
                }
            }
            return true;
        }


        /// <summary>
        /// 取消
        /// </summary>
        ICommand _cannelCommand;
        public ICommand CannelCommand
        {
            get
            {
                if (_cannelCommand == null)
                {
                    // Cancel is always enabled and only raises the same "special" view event that
                    // a successful save raises.
                    _cannelCommand = new RelayCommand((param) =>
                    {
                        Cannel();
                    }, (param) => true);
                }
                return _cannelCommand;
            }
        }
        void Cannel()
        {
            OnNotfityViewEvent(new ShowEventArgs("special"));// 通知页面切换
        }
        /// <summary>
        /// 保存
        /// </summary>
        ICommand _saveCommand;
        public ICommand SaveCommand
        {
            get
            {
                if (_saveCommand == null)
                {
                    // CanSave is re-evaluated through RelayCommand's CanExecute, so the button
                    // reflects IsValid at query time.
                    _saveCommand = new RelayCommand((param) =>
                    {
                        Save();
                    }, (param) => CanSave);
                }
                return _saveCommand;
            }
        }

        /// <summary>
        /// 标准
        /// </summary>
        THStandard _curStandard;
        /// <summary>
        /// 标准地址
        /// </summary>
        public THStandard CurStandard
        {
            get
            {
                return _curStandard;
            }
            set
            {
                _curStandard = value;
                RaisePropertyChanged("CurStandard");
            }
        }
        List<BillingType> _billingTypeList;
        /// <summary>
        /// Created on first read; the index order (half-day first, hourly second) is what
        /// InitDefult relies on when it picks entries by position.
        /// </summary>
        public List<BillingType> BillingTypeList
        {
            get
            {
                if (_billingTypeList == null)
                {
                    _billingTypeList = new List<BillingType>();

                    _billingTypeList.Add(new BillingType { BillType = "2", TypeName = Constants.HALFDAY });
                    _billingTypeList.Add(new BillingType { BillType = "1", TypeName = Constants.HOUR });
                }
                return _billingTypeList;
            }
            set { _billingTypeList = value; }
        }
        /// <summary>
        /// 计费方式
        /// </summary>
        BillingType _billingType;
        /// <summary>
        /// 计费方式路径
        /// </summary>
        public BillingType BillingType
        {
            get
            {
                return _billingType;
            }
            set
            {
                _billingType = value;
                RaisePropertyChanged("BillingType");
                // Chosen from the UI, this keeps BillType in sync and adds or removes two extra
                // names in ValidatedProperties; GetValidationError has no case for those names, so
                // they return null and never block saving.
                switch (BillingType.BillType)
                {
                    case "2":
                        BillType = false;
                        ValidatedProperties.Remove("_charge_price");
                        ValidatedProperties.Remove("_caps_price");
                        break;
                    case "1":
                        BillType = true;
                        ValidatedProperties.Add("_charge_price");
                        ValidatedProperties.Add("_caps_price");
                        break;
                }
            }
        }

        /// <summary>
        /// 计费方式
        /// </summary>
        private bool _billType;
        /// <summary>
        /// 计费方式路径
        /// </summary>
        public bool BillType
        {
            get { return _billType; }
            set
            {
                _billType = value;
                RaisePropertyChanged("BillType");
            }
        }

        /// <summary>
        /// 是否限制进出时间
        /// </summary>
        short _limitGo;
        /// <summary>
        /// 是否限制进出时间路径
        /// </summary>
        public short LimitGo
        {
            get
            {
                return _limitGo;
            }
            set
            {
                _limitGo = value;
                RaisePropertyChanged("LimitGo");
            }
        }

        /// <summary>
        /// 当前开始小时
        /// </summary>
        string _curStartHour;
        /// <summary>
        /// 当前开始小时路径
        /// </summary>
        public string CurStartHour
        {
            get
            {
                return _curStartHour;
            }
            set
            {
                _curStartHour = value;
                RaisePropertyChanged("CurStartHour");
                // Picking an hour with no minute yet defaults the minute to the first list entry
                // ("00"), so StartMinList must already be filled.
                if (string.IsNullOrWhiteSpace(CurStartMin))
                {
                    CurStartMin = StartMinList[0];
                }
            }
        }
        /// <summary>
        /// 当前开始分钟
        /// </summary>
        string _curStartMin;
        /// <summary>
        /// 当前开始分钟路径
        /// </summary>
        public string CurStartMin
        {
            get
            {
                return _curStartMin;
            }
            set
            {
                _curStartMin = value;
                RaisePropertyChanged("CurStartMin");
            }
        }
        /// <summary>
        /// 当前入住小时
        /// </summary>
        string _curOutHour;
        /// <summary>
        /// 当前入住小时路径
        /// </summary>
        public string CurOutHour
        {
            get
            {
                return _curOutHour;
            }
            set
            {
                _curOutHour = value;
                RaisePropertyChanged("CurOutHour");
                // Same minute fallback as the start hour, taken from OutMinList.
                if (string.IsNullOrWhiteSpace(CurOutMin))
                {
                    CurOutMin = OutMinList[0];
                }
            }
        }
        /// <summary>
        /// 当前入住分钟
        /// </summary>
        string _curOutMin;
        /// <summary>
        /// 当前入住分钟路径
        /// </summary>
        public string CurOutMin
        {
            get
            {
                return _curOutMin;
            }
            set
            {
                _curOutMin = value;
                RaisePropertyChanged("CurOutMin");
            }
        }

        /// <summary>
        /// 当前结束小时
        /// </summary>
        string _curEndHour;
        /// <summary>
        /// 当前结束小时路径
        /// </summary>
        public string CurEndHour
        {
            get
            {
                return _curEndHour;
            }
            set
            {
                _curEndHour = value;
                RaisePropertyChanged("CurEndHour");
                // Same minute fallback as the start hour, taken from EndMinList.
                if (string.IsNullOrWhiteSpace(CurEndMin))
                {
                    CurEndMin = EndMinList[0];
                }
            }
        }
        /// <summary>
        /// 当前结束分钟
        /// </summary>
        string _curEndMin;
        /// <summary>
        /// 当前结束分钟路径
        /// </summary>
        public string CurEndMin
        {
            get
            {
                return _curEndMin;
            }
            set
            {
                _curEndMin = value;
                RaisePropertyChanged("CurEndMin");
            }
        }
        TRSpecialRoom _trSpecial;
        /// <summary>
        /// 类型路径
        /// </summary>
        public TRSpecialRoom TrSpecialRoom
        {
            get
            {
                // Created on first read, so code reading TrSpecialRoom never sees null even before
                // a plan is assigned.
                if (_trSpecial == null)
                {
                    _trSpecial = new TRSpecialRoom();
                }
                return _trSpecial;
            }
            set
            {
                _trSpecial = value;
                RaisePropertyChanged("TrSpecialRoom");
            }
        }
        /// <summary>
        /// 得到小时列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetHourList()
        {
            List<string> result = new List<string>();
            // Produces 24 strings "00" to "23"; '0' plus the digit string pads one-digit hours,
            // e.g. 5 becomes "05".
            for (int i = 0; i <= 23; i++)
            {
                if (i < 10)
                {
                    result.Add('0' + i.ToString());
                }
                else
                {
                    result.Add(i.ToString());
                }

            }
            return result;
        }

        /// <summary>
        /// 得到分钟列表
        /// </summary>
        /// <returns></returns>
        private List<string> GetMinList()
        {
            // Produces 60 strings "00" to "59", padded the same way as the hours.
            List<string> result = new List<string>();
            for (int i = 0; i <= 59; i++)
            {
                if (i < 10)
                {
                    result.Add('0' + i.ToString());
                }
                else
                {
                    result.Add(i.ToString());
                }

            }
            return result;
        }

        #region 验证
        public bool IsValid
        {
            get
            {
                // Valid only when no listed property name yields an error; an empty list counts as
                // valid.
                foreach (string property in ValidatedProperties)
                {
                    if (GetValidationError(property) != null)
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        /// <summary>
        /// 得到错误
        /// </summary>
        string error;

        /// <summary>
        /// 得到验证报错
        /// </summary>
        /// <param name="propertyName"></param>
        /// <returns></returns>
        string GetValidationError(string propertyName)
        {
            // Stores the result in the shared error field and also returns it; names without a
            // case leave it null.
            error = null;

            switch (propertyName)
            {
                case "_planname":
                    error = Validate(TrSpecialRoom._planname);
                    break;
                case "_half_price_time":
                    error = ValidateNum(TrSpecialRoom._half_price_time.ToString());
                    break;
                case "_full_price_time":
                    error = ValidateNum(TrSpecialRoom._full_price_time.ToString());
                    break;
                case "_ore_than_price":
                    // The "_ore_than_price" key is checked against the _ore_than_in value.
                    error = ValidateNum(TrSpecialRoom._ore_than_in.ToString());
                    break;
            }
            return error;
        }
        /// <summary>
        /// 验证字符串
        /// </summary>
        /// <param name="pro"></param>
        /// <returns></returns>
        string Validate(string pro)
        {
            if (IsStringMissing(pro))
            {
                return "字段不能为空";
            }

            return null;
        }
        /// <summary>
        /// 验证数字
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        string ValidateNum(string num)
        {
            // A text of "0" counts as missing just like empty, so zero time or price values block
            // saving.
            if (num.Equals("0") || string.IsNullOrEmpty(num))
            {
                return "字段不能为空";
            }
            return null;
        }

        static bool IsStringMissing(string value)
        {
            // Null, empty or all-whitespace text counts as missing, so a name of only spaces is
            // rejected.
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }
        #endregion
        #region 选择的特定号

        /// <summary>
        /// 特定房价格信息集合
        /// </summary>
        public ObservableCollection<RoomPriceModel> SpecialRoomPriceModelList
        {
            get { return _SpecialRoomPriceModelList; }
            set { _SpecialRoomPriceModelList = value; RaisePropertyChanged("SpecialRoomPriceModelList"); }
        }
        /// <summary>
        /// Plan code whose saved prices GetSpesicalRoomList loads; when it is null, defaults fill
        /// rows where no loaded price matches.
        /// </summary>
        public string SelectZCode { get; set; }

        #endregion



    }
}
