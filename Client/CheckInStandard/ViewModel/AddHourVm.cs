/*
 * Edits one hour-room rule (TrHourRoom) together with a price table that has one row per room
 * type, either adding a new rule or updating an existing one as IsAdd chooses. Refresh loads the
 * standards and builds each RoomPriceModel from a saved hour price or from defaults taken from the
 * room type, then fills the hour and minute pick lists. Refresh must run before OnDispose,
 * InitDefult or the time setters, because they index into those lists. SaveCommand runs Save,
 * which validates, writes derived fields onto TrHourRoom, saves the rule and then saves the price
 * rows. Each service result is reported through CustomShowMessage, and success or cancel raises
 * the view event with "hour".
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Common.Command;
using static Common.Constants;
using Common.Event;
using Common.ViewModelBase;
using Model;
using Model.HotelService;
using Model.RoomModels;
using Model.RoomService;

namespace CheckInStandard.ViewModel
{
    /// <summary>
    /// 小时房
    /// </summary>
    public class AddHourVm : BaseViewModel
    {
        /// <summary>
        /// 房型标准
        /// </summary>
        private THStandard _curStandard;

        /// <summary>
        /// 标准列表
        /// </summary>
        public ObservableCollection<THStandard> StandardColl { get; set; }

        /// <summary>
        /// 限制入住
        /// </summary>
        private short _limitGo;

        /// <summary>
        /// 入住开始时间-时
        /// </summary>
        private string _curStartHour;

        /// <summary>
        /// 入住开始时间-分
        /// </summary>
        private string _curStartMin;

        /// <summary>
        /// 入住结束时间-时
        /// </summary>
        private string _curEndHour;

        /// <summary>
        /// 入住结束时间-分
        /// </summary>
        private string _curEndMin;

        /// <summary>
        /// 小时房
        /// </summary>
        private TRHourRoom _trHourRoom;

        /// <summary>
        /// Backing store for the price rows. Refresh clears and refills this same instance, so a
        /// bound view keeps its reference; only the property setter swaps it.
        /// </summary>
        private ObservableCollection<RoomPriceModel> _HourRoomPriceModelList = new ObservableCollection<RoomPriceModel>();

        /// <summary>
        /// Rebuilds everything the editor shows. It pairs every room type with the saved hour price
        /// for SelectZCode, or derives a default row when none matches.
        /// </summary>
        public void Refresh()
        {
            GetStandard();

            // An empty filter object is passed, so room types are not narrowed by any field.
            TRRoomType[] u_roomTypes = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType());

            TRHourRoomPrice[] trStandardRooms = ServiceConnect.RoomConnect.SearchRHourRoomPrice(new TRHourRoomPrice() { _z_code = SelectZCode });
            // When no rule code is selected, the search is repeated with an empty filter object
            // instead of one carrying a null code.
            if (SelectZCode == null)
                trStandardRooms = ServiceConnect.RoomConnect.SearchRHourRoomPrice(new TRHourRoomPrice());

            HourRoomPriceModelList.Clear();

            foreach (TRRoomType trRoomType in u_roomTypes)
            {
                RoomPriceModel rpm = new RoomPriceModel();
                rpm.RoomTypeCode = trRoomType._room_type_code;
                rpm.RoomTypeName = trRoomType._room_type_title;

                // Matches on price _room_code equal to the room type code. If several prices
                // match, FirstOrDefault keeps the first one.
                var pr = trStandardRooms.FirstOrDefault(x => x._room_code == trRoomType._room_type_code);

                if (pr == null)
                {
                    // Default row for a room type with no saved price. For example, an individual
                    // price of 200 gives FullPrice 200, StartPrice 100 and AddTopMoney 200. A null
                    // Id marks the row as not yet saved.
                    rpm.Code = SelectZCode;
                    rpm.FullPrice = (decimal)trRoomType._individual_price;

                    rpm.StartPrice = (decimal)trRoomType._individual_price * 0.5m;
                    rpm.AddUnitTimePrice = (decimal)trRoomType._hours_price;
                    rpm.AddTopMoney = (decimal)trRoomType._individual_price;
                    rpm.AdvanceRoomFee = RoomPriceModel.GetAdvanceRoomFee((decimal)trRoomType._individual_price);
                    rpm.Id = null;
                }
                else
                {
                    // Copies the saved record, including its Id, hotel code and last-modified
                    // time, so a later save refers to that record.
                    rpm.Code = pr._z_code;
                    rpm.FullPrice = pr._price.Value;

                    rpm.StartPrice = pr._start_price.Value;
                    rpm.AddUnitTimePrice = pr._add_unit_time_price.Value;
                    rpm.AddTopMoney = pr._add_top_money.Value;
                    rpm.AdvanceRoomFee = pr._deposit.Value;
                    rpm.Id = pr._id.Value;
                    rpm.HotelCode = pr._hotel_code;
                    rpm.LastModTime = pr._last_mod_time.Value;
                    rpm.Remark = pr._remark;
                }

                HourRoomPriceModelList.Add(rpm);
            }

            // Start and end lists are separate instances, so each can be bound on its own: hours
            // "00".."23" and minutes "00".."59".
            StartHourList = GetHourList();
            EndHourList = GetHourList();
            StartMinList = GetMinList();
            EndMinList = GetMinList();
        }


        /// <summary>
        /// Rule code whose hour prices Refresh loads. A row with no saved price takes this value as
        /// its Code.
        /// </summary>
        public string SelectZCode { get; set; }

        /// <summary>
        /// 房间信息列表
        /// </summary>
        public ObservableCollection<RoomPriceModel> HourRoomPriceModelList
        {
            get { return _HourRoomPriceModelList; }
            set
            {
                _HourRoomPriceModelList = value;
                RaisePropertyChanged("HourRoomPriceModelList");
            }
        }

        /// <summary>
        /// Saves the bound price rows as they stand, with their Ids, and is used after an update.
        /// Any result other than ERROR0 or ERROR2 counts as success and also raises the "hour" view
        /// event. Exceptions pass to the caller.
        /// </summary>
        private void SaveHourPrice()
        {
            try
            {
                string result = ServiceConnect.RoomConnect.SaveRHourRoomPrice(HourRoomPriceModelList);

                if (result.Equals(ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ERROR0 });
                }
                else if (result.Equals(ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ERROR2 });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = SUCCESS });
                    OnNotfityViewEvent(new ShowEventArgs("hour"));
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Saves the given rows and reports the result, but raises no view event; HourSave raises
        /// it after this call returns.
        /// </summary>
        private void SaveHourPrice(ObservableCollection<RoomPriceModel> u_roomlist)
        {
            try
            {
                string result = ServiceConnect.RoomConnect.SaveRHourRoomPrice(u_roomlist);

                if (result.Equals(ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ERROR0 });
                }
                else if (result.Equals(ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ERROR2 });
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = SUCCESS });
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// 获取标准
        /// </summary>
        private void GetStandard()
        {
            StandardColl = new ObservableCollection<THStandard>();
            // The empty collection created above is replaced at once by the service result.
            StandardColl = ServiceConnect.HotelConnect.SearchHStandard(new THStandard());
            // Indexing element 0 throws if the service returns no standards.
            _curStandard = StandardColl[0];
        }

        /// <summary>
        /// 释放资源
        /// </summary>
        public override void OnDispose()
        {
            // Drops all subscribers so the view stops receiving events from this instance.
            if (NotfityViewEvent != null)
            {
                NotfityViewEvent = null;
            }
            // In add mode, the time selections reset to the first list entries ("00"). The fields
            // are written directly, so no change notification is raised. This needs the lists that
            // Refresh filled.
            if (IsAdd)
            {
                _curStartHour = StartHourList[0];
                _curStartMin = StartMinList[0];
                _curEndHour = EndHourList[0];
                _curEndMin = EndMinList[0];
            }
            // The TrHourRoom getter never returns null, so InitDefult's branch always runs and
            // sets these fields again from the current rule.
            InitDefult();
        }

        /// <summary>
        /// 初始化显示
        /// </summary>
        private void InitDefult()
        {
            if (TrHourRoom != null)
            {
                if (TrHourRoom._start_time != null)
                {
                    // Pads to two digits so the value equals an entry of the pick lists: hour 7
                    // becomes "07", while 15 stays "15". A null time falls back to "00".
                    int startHour=Convert.ToDateTime(TrHourRoom._start_time).Hour;
                    if (startHour < 10)
                        _curStartHour = "0"+startHour.ToString();
                    else
                    {
                        _curStartHour = startHour.ToString();
                    }
                }
                else
                {
                    _curStartHour = "00";
                }
                if (!string.IsNullOrWhiteSpace(TrHourRoom._limit_logo))
                {
                    // Convert.ToInt16 throws a FormatException on non-numeric text. Blank text
                    // gives 0, meaning the stay is not limited to a time window.
                    LimitGo = Convert.ToInt16(TrHourRoom._limit_logo);
                }
                else
                {
                    LimitGo = 0;
                }
                if (TrHourRoom._start_time != null)
                {
                    int startMin = Convert.ToDateTime(TrHourRoom._start_time).Minute;
                    if (startMin < 10)
                        _curStartMin = "0" + startMin.ToString();
                    else
                    {
                        _curStartMin = startMin.ToString();
                    }
                }
                else
                {
                    _curStartMin = "00";
                }

                if (TrHourRoom._end_time != null)
                {
                    int endHour = Convert.ToDateTime(TrHourRoom._end_time).Hour;
                    if (endHour < 10)
                        _curEndHour = "0" + endHour.ToString();
                    else
                    {
                        _curEndHour = endHour.ToString();
                    }
                }
                else
                {
                    _curEndHour = "00";
                }
                if (TrHourRoom._end_time != null)
                {
                    int endMin = Convert.ToDateTime(TrHourRoom._end_time).Minute;
                    if (endMin < 10)
                        _curEndMin = "0" + endMin.ToString();
                    else
                    {
                        _curEndMin = endMin.ToString();
                    }
                }
                else
                {
                    _curEndMin = "00";
                }
            }
            // Set through the property so the view is notified. It needs StandardColl to be
            // non-empty.
            CurStandard = StandardColl[0];
        }

        /// <summary>
        /// 保存
        /// </summary>
        private void Save()
        {
            // Validation also writes _limit_logo, the start and end times, and a new _z_code onto
            // TrHourRoom, so it must run before either save path.
            if (VailInPutError())
            {
                if (IsAdd)
                {
                    HourSave();
                }
                else
                {
                    HourUpdate();
                }
            }
        }

        /// <summary>
        /// Updates the rule first and saves its prices only if the update result is neither ERROR0
        /// nor ERROR2. Any exception, including one rethrown by SaveHourPrice, is shown as
        /// EXCEPTION.
        /// </summary>
        private void HourUpdate()
        {
            try
            {
                string result = ServiceConnect.RoomConnect.UpdateRHourRoom(TrHourRoom);
                if (result.Equals(ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ERROR0 });
                }
                else if (result.Equals(ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ERROR2 });
                }
                else
                {
                    SaveHourPrice();
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = EXCEPTION });
            }
        }

        /// <summary>
        /// Saves the new rule and then saves its prices as new rows linked to it. Any exception is
        /// shown as EXCEPTION.
        /// </summary>
        private void HourSave()
        {
            try
            {
                string result = ServiceConnect.RoomConnect.SaveRHourRoom(TrHourRoom);
                if (result.Equals(ERROR0))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ERROR0 });
                }
                else if (result.Equals(ERROR2))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ERROR2 });
                }
                else
                {
                    // Each row gets a null Id so it is stored as new, and the rule's _z_code that
                    // validation assigned. The same row instances are added, so the bound rows
                    // change as well.
                    ObservableCollection<RoomPriceModel> u_roomlist = new ObservableCollection<RoomPriceModel>();
                    foreach (RoomPriceModel rpm in HourRoomPriceModelList)
                    {
                        rpm.Id = null;
                        rpm.Code = TrHourRoom._z_code;
                        u_roomlist.Add(rpm);
                    }
                    SaveHourPrice(u_roomlist);
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = SUCCESS });
                    OnNotfityViewEvent(new ShowEventArgs("hour"));
                }
            }
            catch (Exception)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = EXCEPTION });
            }
        }

        /// <summary>
        /// Returns false at the first failing check after showing that check's message. When it
        /// returns true, TrHourRoom holds the limit flag, times and code that will be saved.
        /// </summary>
        bool VailInPutError()
        {
            if (string.IsNullOrWhiteSpace(TrHourRoom._z_name))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = NAMENOTNULL });
                return false;
            }
            // The time length must convert to a float. A null length, or one that fails
            // conversion, shows TIMELENGTHERROR.
            if (TrHourRoom._time_length != null)
            {
                try
                {
                    Convert.ToSingle(TrHourRoom._time_length);
                }
                catch (Exception)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = TIMELENGTHERROR });
                    return false;
                }
            }
            else
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = TIMELENGTHERROR });
                return false;
            }

            // LimitGo 0 stores "0" and clears both times. Any other value stores "1" and requires
            // all four time parts.
            if (LimitGo == 0)
            {
                TrHourRoom._limit_logo = "0";
                TrHourRoom._start_time = null;
                TrHourRoom._end_time = null;

            }
            else
            {
                TrHourRoom._limit_logo = "1";
                if (string.IsNullOrWhiteSpace(CurStartHour))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ADDZDFSTARTHOURNOTNULL });
                    return false;
                }
                if (string.IsNullOrWhiteSpace(CurStartMin))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ADDZDFSTARTMINNOTNULL });
                    return false;
                }
                if (string.IsNullOrWhiteSpace(CurEndHour))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ADDZDFENDHOURNOTNULL });
                    return false;
                }
                if (string.IsNullOrWhiteSpace(CurEndMin))
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ADDZDFENDMINNOTNULL });
                    return false;
                }
                // Builds today's date with the chosen hour and minute; for example, "08" and "30"
                // give today at 08:30:00. Convert.ToDateTime parses the string with the current
                // culture. Only the hour and minute are read back by InitDefult.
                string startTime = string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), CurStartHour,CurStartMin);
                DateTime startDate = Convert.ToDateTime(startTime);
                TrHourRoom._start_time = startDate;
                string endTime = string.Format("{0} {1}:{2}:00", DateTime.Now.ToString("yy-MM-dd"), CurEndHour, CurEndMin);
                DateTime endDate=Convert.ToDateTime(endTime);
                TrHourRoom._end_time = endDate;
            }
            // Rejects a half-price time that is larger than the full-price time when both are set;
            // for example, half 4 and full 3 fail.
            if (TrHourRoom._half_price_time > TrHourRoom._full_price_time && TrHourRoom._half_price_time != null && TrHourRoom._full_price_time != null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = TIMECOMPARE });
                return false;
            }
            // A rule without a code gets a serial number from WareHouseConnect for HZDF. If that
            // call throws, validation fails without a message.
            if (string.IsNullOrWhiteSpace(TrHourRoom._z_code))
            {
                try
                {
                    TrHourRoom._z_code = WareHouseConnect.GetSerialNo(HZDF);
                }
                catch (Exception)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 房型标准
        /// </summary>
        public THStandard CurStandard
        {
            // Selected standard. InitDefult always resets it to the first standard.
            get { return _curStandard; }
            set
            {
                _curStandard = value;
                RaisePropertyChanged("CurStandard");
            }
        }

        /// <summary>
        /// 限制入住
        /// </summary>
        public short LimitGo
        {
            // 0 means no time window; any other value means the stay is limited to the start and
            // end times.
            get { return _limitGo; }
            set
            {
                _limitGo = value;
                RaisePropertyChanged("LimitGo");
            }
        }

        public string CurStartHour
        {
            get { return _curStartHour; }
            set
            {
                _curStartHour = value;
                RaisePropertyChanged("CurStartHour");
                // Choosing a start hour while the minute is blank fills the minute with the first
                // entry ("00"). StartMinList must already be set, or indexing it throws.
                if (string.IsNullOrWhiteSpace(CurStartMin))
                {
                    CurStartMin = StartMinList[0];
                }
            }
        }

        public string CurStartMin
        {
            get { return _curStartMin; }
            set
            {
                _curStartMin = value;
                RaisePropertyChanged("CurStartMin");
            }
        }

        public string CurEndHour
        {
            get { return _curEndHour; }
            set
            {
                _curEndHour = value;
                RaisePropertyChanged("CurEndHour");
                // Same auto-fill for the end minute, taken from EndMinList.
                if (string.IsNullOrWhiteSpace(CurEndMin))
                {
                    CurEndMin = EndMinList[0];
                }
            }
        }

        public string CurEndMin
        {
            get { return _curEndMin; }
            set
            {
                _curEndMin = value;
                RaisePropertyChanged("CurEndMin");
            }
        }

        /// <summary>
        /// '0' + i.ToString() is char plus string, which concatenates, so 5 becomes "05". This
        /// yields 24 entries, "00" to "23".
        /// </summary>
        private List<string> GetHourList()
        {
            List<string> list=new List<string>();
            for(int i=0;i<=23;i++)
            {
                if (i < 10)
                {
                    list.Add('0' + i.ToString());
                }
                else
                {
                    list.Add(i.ToString());
                }
            }
            return list;
        }

        /// <summary>
        /// Same padding for 60 entries, "00" to "59".
        /// </summary>
        private List<string> GetMinList()
        {
            List<string> list = new List<string>();
            for (int i = 0; i <= 59; i++)
            {
                if (i < 10)
                {
                    list.Add('0' + i.ToString());
                }
                else
                {
                    list.Add(i.ToString());
                }
            }
            return list;
        }

        /// <summary>
        /// Null until Refresh assigns it.
        /// </summary>
        public List<string> StartHourList { get; set; }

        public List<string> StartMinList { get; set; }

        public List<string> EndHourList { get; set; }

        public List<string> EndMinList { get; set; }

        public TRHourRoom TrHourRoom
        {
            get
            {
                // Lazily creates an empty rule, so bindings and validation can read and write its
                // fields before any rule is assigned.
                return _trHourRoom ?? (_trHourRoom = new TRHourRoom());
            }
            set
            {
                _trHourRoom = value;
                RaisePropertyChanged("TrHourRoom");
            }
        }

        private RelayCommand _cannelCommand;
        public ICommand CannelCommand
        {
            get
            {
                // Always executable.
                return _cannelCommand ?? (_cannelCommand = new RelayCommand(
                                              param =>
                                              {
                                                  Cannel();
                                              },
                                              param => true));
            }
        }

        private void Cannel()
        {
            // Only raises the "hour" view event; nothing is saved or reset here.
            OnNotfityViewEvent(new ShowEventArgs("hour"));
        }

        private RelayCommand _saveCommand;
        /// <summary>
        /// 保存
        /// </summary>
        public ICommand SaveCommand
        {
            get
            {
                // Enabled only while CanSave is true, which re-runs every field check.
                return _saveCommand ?? (_saveCommand = new RelayCommand(
                                           param =>
                                           {
                                               Save();
                                           },
                                           param => CanSave));
            }
        }

        /// <summary>
        /// 能保存
        /// </summary>
        public bool CanSave
        {
            get
            {
                return IsValid;
            }
        }

        /// <summary>
        /// 验证属性集合
        /// </summary>
        readonly List<string> ValidatedProperties =
            new List<string>
                {
                    "_z_name",
                    "_time_length",
                    "_half_price_time",
                    "_full_price_time",
                    "_more_than",
                    "_charge_price",
                    "_charge_limit",
                    "_more_than_normal"
                   
                };

        /// <summary>
        /// Chooses between HourSave and HourUpdate in Save, and decides whether OnDispose resets
        /// the time selections.
        /// </summary>
        public bool IsAdd { get; set; }

        /// <summary>
        /// 是否验证成功
        /// </summary>
        public bool IsValid
        {
            get
            {
                // All stops at the first key that returns an error. Keys with no case in
                // GetValidationError, such as "_charge_price" and "_charge_limit", return null and
                // always pass.
                return ValidatedProperties.All(propertyName => GetValidationError(propertyName) == null);
            }
        }

        /// <summary>
        /// 验证是否成功
        /// </summary>
        /// <returns></returns>
        private string error;
        /// <summary>
        /// Resets the shared error field on every call, so a key with no case returns null.
        /// </summary>
        string GetValidationError(string propertyName)
        {
            error = null;
            switch (propertyName)
            {
                case "_z_name":
                    error = Validate(TrHourRoom._z_name);
                    break;
                case "_time_length":
                    error = ValidateNum(TrHourRoom._time_length.ToString());
                    break;
                // This case reads the half-price time under the key the list asks for.
                case "_half_price_time":
                    error = ValidateNum(TrHourRoom._half_price_time.ToString());
                    break;
                case "_full_price_time": 
                    error = ValidateNum(TrHourRoom._full_price_time.ToString());
                    break;
                case "_more_than": 
                    error = ValidateNum(TrHourRoom._more_than.ToString());
                    break;
                case "_more_than_normal": 
                    error = ValidateNum(TrHourRoom._more_than_normal.ToString());
                    break;
            }
            return error;
        }

        /// <summary>
        /// 验证属性是否为空
        /// </summary>
        /// <param name="pro"></param>
        /// <returns></returns>
        private string Validate(string pro)
        {
            // Returns the error text when the value is null, empty or whitespace only.
            if (IsStringMissing(pro))
                return "字段不能为空";
            return null;
        }

        private string ValidateNum(string num)
        {
            // The numeric fields arrive as text. Exactly "0" or an empty string counts as missing,
            // while "0.5" or "00" passes.
            if (num.Equals("0") || string.IsNullOrEmpty(num))
                return "字段不能为空";
            return null;
        }
        static bool IsStringMissing(string value)
        {
            // Whitespace-only text counts as missing because it is trimmed before the comparison.
            return string.IsNullOrEmpty(value) || value.Trim() == string.Empty;
        }
    }
}
