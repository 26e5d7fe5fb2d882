/*
 * Loads one protocol unit for editing together with a price row for every room type, and writes
 * both back in a single service call. The constructor locks editing for units owned by another
 * hotel. It fills default contract dates and turns the stored credit amount and secrecy flag into
 * bindable display values. It then loads standards, salesmen, room types and any saved prices.
 * Save runs CheckAllInput, maps the display values back onto the same _Unit object, and assigns a
 * serial number to new units. It then builds the price list from UnitRoomPriceModelList and sends
 * unit and prices together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common.ViewModelBase;
using Model.UserService;
using Model.ServiceConnect;
using Model;
using Model.RoomService;
using Common.Event;
using System.Collections.ObjectModel;
using Model.HotelService;
using Common.Utils;
using System.ComponentModel;
using System.Text.RegularExpressions;
using Model.RoomModels;
using Model.WareHouseDataBase;



namespace CustomerManagement.ViewModel
{
    public class AddUnitViewModel : BaseViewModel, INotifyPropertyChanged
    {
        /// <summary>
        /// One converter instance, used only by Save to fill the unit's spell field from its name.
        /// </summary>
        private readonly GetPingyin _getPingyin = new GetPingyin();
        private ObservableCollection<THUser> _thUserObc = new ObservableCollection<THUser>();
        /// <summary>
        /// Starts as an empty placeholder; the constructor replaces it only for saved units, and
        /// FirstOrDefault can set it to null, which Save stores as a null user id.
        /// </summary>
        private THUser _thUser = new THUser();
        /// <summary>
        /// Defaults to editable; only the constructor's ownership check turns it off.
        /// </summary>
        bool _IsModify = true;
        /// <summary>
        /// All loading is synchronous service calls; _Unit must be assigned first because every
        /// later step reads it.
        /// </summary>
        public AddUnitViewModel(TUProtocolUnit unit)
        {
            _Unit = unit;
            //判断是否是外借合作单位，还有是不是当前操作的酒店
            if (!string.IsNullOrWhiteSpace(_Unit._archives_no) && !HotelConnect.GetLinkSystemControl(Common.Constants.U_XGU) && _Unit._hotel_code != Common.User.GetHotel()._hotel_code)
            {
                // Reached only when all three hold: the unit already has an archive number, the
                // link-system control for U_XGU is off, and the unit's hotel differs from the
                // current hotel; new units with a blank archive number always stay editable.
                IsModify = false;
            }
            if (!_Unit._contract_begin.HasValue)
            {
                // A missing start date becomes today; the time part is dropped by Date.
                _Unit._contract_begin = DateTime.Now.Date;
            }
            if (!_Unit._contract_end.HasValue)
            {
                // A missing end date becomes the same calendar day twenty years ahead, e.g. opened
                // on a 5th of March gives the 5th of March twenty years later.
                _Unit._contract_end = DateTime.Now.AddYears(20).Date;
            }

            // Maps the stored amount to display text: -1 shows the unlimited label, 0 shows the
            // no-credit label, and any other value becomes its number text, e.g. 5000 becomes
            // "5000"; Save applies the reverse mapping.
            if (_Unit._attach_amount == -1)
            {
                _AttachItem = "无限制";
            }
            else if (_Unit._attach_amount == 0)
            {
                _AttachItem = "不允许挂账";
            }
            else
            {
                _AttachItem = _Unit._attach_amount.ToString();
            }
            // Only the value 1 sets the secret flag; any other value, including 0 or null, sets
            // the not-secret flag, so exactly one of the pair is true after construction.
            if (_Unit._secrecy == 1)
            {
                _secrecy = true;
            }
            else
            {
                _not_secrecy = true;
            }

            AllStandardObc = HotelConnect.SearchHStandard(new THStandard());
            ObservableCollection<THStandard> standarList = HotelConnect.SearchHStandard(new THStandard { _standard_code = _Unit._standard });
            if (standarList.Count > 0)
            {
                // The match is taken from the full list by id, so the selected object is the same
                // instance bound views hold in AllStandardObc; with no match the selection stays
                // null and CheckAllInput blocks saving.
                _SelectStandard = AllStandardObc.FirstOrDefault(x => x._id == standarList[0]._id);
            }

            // Salesmen are users flagged with _salesman 1 in the current user's hotel.
            ThUserObc = WareHouseConnect.SearchHUser(new THUser { _salesman = 1, _hotel_code = Common.User.GetUser()._hotel_code });

            // New units (null id) keep the empty placeholder instead of a looked-up salesman.
            if (_Unit._id != null && ThUserObc.Count>0)
            {
                ThUser = ThUserObc.FirstOrDefault(x => x._user_id == _Unit._user_id);
            }
            TRRoomType[] _rroomTypeList = RoomConnect.SearchRRoomType(new TRRoomType());
            ObservableCollection<TUProtocolPrice> _unitRoomList = UserConnect.SearchUProtocolPrice(new TUProtocolPrice
            {
                _archives_no = _Unit._archives_no
            });

            // The list is rebuilt so it holds exactly one row per room type returned by the
            // search.
            UnitRoomPriceModelList.Clear();
            foreach (TRRoomType trRoomType in _rroomTypeList)
            {
                RoomPriceModel roomPriceModel = new RoomPriceModel();
                roomPriceModel.RoomTypeCode = trRoomType._room_type_code;
                roomPriceModel.RoomTypeName = trRoomType._room_type_title;

                TUProtocolPrice unitPrice = _unitRoomList.FirstOrDefault(x => x._room_type_code == trRoomType._room_type_code);
                // Uses the room type's own prices when the unit is new (no archive number) or has
                // no saved price for this room type.
                if (_Unit._archives_no == null || unitPrice == null)
                {
                    roomPriceModel.Code = _Unit._archives_no;

                    roomPriceModel.FullPrice = trRoomType._agreement_price.Value;
                    // Start price is half the agreement price, e.g. agreement 300 gives start 150
                    // while top money stays 300; Id left null marks the row as not yet stored.
                    roomPriceModel.StartPrice = trRoomType._agreement_price.Value * 0.5M;
                    roomPriceModel.AddUnitTimePrice = trRoomType._hours_price.Value;
                    roomPriceModel.AddTopMoney = trRoomType._agreement_price.Value;
                    roomPriceModel.AdvanceRoomFee = RoomPriceModel.GetAdvanceRoomFee(trRoomType._agreement_price.Value);
                    roomPriceModel.Id = null;
                }
                else
                {
                    // Copies the saved row, keeping its Id so the save call receives the existing
                    // record's key.
                    roomPriceModel.Code = unitPrice._archives_no;
                    roomPriceModel.FullPrice = unitPrice._price.Value;
                    roomPriceModel.StartPrice = unitPrice._start_price.Value;
                    roomPriceModel.AddUnitTimePrice = unitPrice._add_unit_time_price.Value;
                    roomPriceModel.AddTopMoney = unitPrice._add_top_money.Value;
                    roomPriceModel.AdvanceRoomFee = unitPrice._first_deposit.Value;
                    roomPriceModel.Id = unitPrice._id.Value;
                    roomPriceModel.HotelCode = unitPrice._hotel_code;
                    roomPriceModel.LastModTime = unitPrice._last_mod_time.Value;
                    roomPriceModel.Remark = unitPrice._remark;
                }
                UnitRoomPriceModelList.Add(roomPriceModel);
            }
        }

        /// <summary>
        /// 检验合法性
        /// </summary>
        public string CheckAllInput()
        {
            // Checks run in a fixed order and only the first failure message is returned; an empty
            // string means valid, and Save treats any non-blank result as failure.
            if (string.IsNullOrWhiteSpace(_Unit._name))
            {
                return "名称不能为空";
            }
            else if (string.IsNullOrWhiteSpace(_Unit._link_man))
            {
                return "联系人不能为空";
            }
            else if (string.IsNullOrWhiteSpace(_Unit._mobile))
            {
                return "手机号不能为空";
            }
            else if (string.IsNullOrWhiteSpace(_AttachItem))
            {
                return "挂账额度不能为空";
            }
            else if (!_AttachItem.Equals("无限制") && !_AttachItem.Equals("不允许挂账"))
            {
                //验证 挂账限额 必须是数字类型
                //判断是否是数字
                Regex regex = new Regex(@"^[-+]?\d+(\.\d+)?$");
                // Only free text is tested; the two fixed labels skip it. The pattern takes an
                // optional sign, digits and an optional decimal part, so "1500" and "-20.5" pass
                // while "1,500" or "abc" fail.
                if (!regex.IsMatch(_AttachItem))
                {
                    return "挂账额度不能为字符,请输入数字";
                }
            }
            // Checked only after all text fields pass, so its message appears last.
            if (_SelectStandard == null)
            {
                return "入住标准不能为空";
            }
            return string.Empty;
        }
        /// <summary>
        /// 添加或修改
        /// </summary>
        public bool Save()
        {
            // On failure the message is shown and false is returned before _Unit is changed.
            string error = CheckAllInput();
            if (!string.IsNullOrWhiteSpace(error))
            {
                Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs { Message = error });
                return false;
            }
            if (_AttachItem.Equals("无限制"))
            {
                _Unit._attach_amount = -1;
            }
            else if (_AttachItem.Equals("不允许挂账"))
            {
                _Unit._attach_amount = 0;
            }
            else
            {
                // Reached only after the text matched the numeric pattern in CheckAllInput.
                _Unit._attach_amount = Convert.ToDecimal(_AttachItem);
            }
            if (string.IsNullOrWhiteSpace(_Unit._archives_no))
            {
                // The number is assigned before the price rows are built, because rows without a
                // code take it below.
                _Unit._archives_no = WareHouseConnect.GetSerialNo(Common.Constants.UNIT);//生成编码
            }
            // If neither flag is set, the existing secrecy value is left as it was.
            if (_secrecy)
            {
                _Unit._secrecy = 1;
            }
            else if (_not_secrecy)
            {
                _Unit._secrecy = 0;
            }
            // Every save writes standard type "1" and is_disable 0 whatever the unit held before.
            _Unit._standard_type = "1";
            _Unit._standard = _SelectStandard._standard_code;
            _Unit._is_disable = 0;
            _Unit._spell = _getPingyin.Convert(_Unit._name, false);
            if (ThUser == null)
            {
                _Unit._user_id = null;
            }
            else
            {
                _Unit._user_id = ThUser._user_id;
            }
            // The creator field is overwritten with the current user on every save, edits
            // included.
            _Unit._creater = Common.User.GetUser()._user_id;
            List<TUProtocolPrice> _roomPriceList = new List<TUProtocolPrice>();
            foreach (RoomPriceModel item in UnitRoomPriceModelList)
            {
                // Rows built for a new unit carry a null code and receive the newly generated
                // archive number here.
                if (item.Code == null)
                {
                    item.Code = _Unit._archives_no;
                }
                // HotelCode and LastModTime are read into each row but not copied into the
                // request.
                TUProtocolPrice _unitRoomPrice = new TUProtocolPrice
                {
                    _id = item.Id,
                    _price = item.FullPrice,
                    _start_price = item.StartPrice,
                    _add_unit_time_price = item.AddUnitTimePrice,
                    _add_top_money = item.AddTopMoney,
                    _first_deposit = item.AdvanceRoomFee,
                    _remark = item.Remark,
                    _room_type_code = item.RoomTypeCode,
                    _archives_no = item.Code
                };
                _roomPriceList.Add(_unitRoomPrice);
            }
            // Success requires the result to equal the SUCCESS constant; on failure _Unit keeps
            // the values written above, such as a newly assigned archive number.
            if (!UserConnect.UpdateorAddUProtocolUnit(_Unit, _roomPriceList).Equals(Common.Constants.SUCCESS))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "单位信息保存失败" });
                return false;
            }
            return true;
        }
        /// <summary>
        /// 营销员集合
        /// </summary>
        public ObservableCollection<THUser> ThUserObc
        {
            get
            {
                return _thUserObc;
            }
            set
            {
                _thUserObc = value;
                this.RaisePropertyChanged("ThUserObc");
            }
        }
        /// <summary>
        /// 营销员
        /// </summary>
        public THUser ThUser
        {
            get { return _thUser; }
            set
            {
                _thUser = value;
                this.RaisePropertyChanged("ThUser");
            }
        }
        private ObservableCollection<TRRoomType> rroomtypelist = null;
        /// <summary>
        /// Filled lazily on first read with its own room-type query, separate from the one the
        /// constructor runs.
        /// </summary>
        public ObservableCollection<TRRoomType> _rRoomTypeList
        {
            get
            {
                if (rroomtypelist == null)
                {
                    rroomtypelist = new ObservableCollection<TRRoomType>();
                    TRRoomType[] _rRoomTypeList = RoomConnect.SearchRRoomType(new TRRoomType());
                    foreach (TRRoomType item in _rRoomTypeList)
                    {
                        rroomtypelist.Add(item);
                    }
                }
                return rroomtypelist;
            }
            set
            {
                rroomtypelist = value;
                this.RaisePropertyChanged("_rRoomTypeList");
            }
        }

        private bool secrecyField;
        private bool notsecrecyField;
        public bool _secrecy
        {
            get
            {
                return this.secrecyField;
            }
            set
            {
                this.secrecyField = value;
                this.RaisePropertyChanged("_secrecy");
            }
        }
        public bool _not_secrecy
        {
            get
            {
                return this.notsecrecyField;
            }
            set
            {
                this.notsecrecyField = value;
                this.RaisePropertyChanged("_not_secrecy");
            }
        }

        public bool IsModify
        {
            get
            {
                return _IsModify;
            }
            set
            {
                _IsModify = value;
                this.RaisePropertyChanged("IsModify");
            }
        }

        private TUProtocolUnit protocolunit = null;
        /// <summary>
        /// 单位实体
        /// </summary>
        public TUProtocolUnit _Unit
        {
            set
            {
                protocolunit = value;
                this.RaisePropertyChanged("_Unit");
            }
            get
            {
                return protocolunit;
            }
        }
        private ObservableCollection<RoomPriceModel> _UnitRoomPriceModelList = new ObservableCollection<RoomPriceModel>();
        /// <summary>
        /// Filled by the constructor and read by Save, so edits made on its items are what get
        /// stored.
        /// </summary>
        public ObservableCollection<RoomPriceModel> UnitRoomPriceModelList
        {
            set
            {
                _UnitRoomPriceModelList = value;
                this.RaisePropertyChanged("UnitRoomPriceModelList");
            }
            get
            {
                return _UnitRoomPriceModelList;
            }
        }



        private ObservableCollection<string> attachlist = null;
        /// <summary>
        /// 挂账
        /// </summary>
        public ObservableCollection<string> _AttachList
        {
            get
            {
                if (attachlist == null)
                {
                    attachlist = new ObservableCollection<string>();
                    attachlist.Add("不允许挂账");
                    attachlist.Add("无限制");
                }
                return attachlist;
            }
            set
            {
                attachlist = value;
                this.RaisePropertyChanged("_AttachList");
            }
        }
        private string attachitem;
        /// <summary>
        /// 挂账额度
        /// </summary>
        public string _AttachItem
        {
            get { return attachitem; }
            set
            {
                attachitem = value;
                this.RaisePropertyChanged("_AttachItem");
            }
        }
        private ObservableCollection<THStandard> allStandardObc = new ObservableCollection<THStandard>();
        /// <summary>
        /// 所有标准
        /// </summary>
        public ObservableCollection<THStandard> AllStandardObc
        {
            get
            {
                return allStandardObc;
            }
            set
            {
                allStandardObc = value;
                this.RaisePropertyChanged("AllStandardObc");
            }
        }
        private THStandard selectstandard;
        /// <summary>
        /// 选择的标准
        /// </summary>
        public THStandard _SelectStandard
        {
            get
            {
                return selectstandard;
            }
            set
            {
                selectstandard = value;
                this.RaisePropertyChanged("_SelectStandard");
            }
        }
    }
}
