/*
 * Backs a room-change dialog for a guest's current room. The constructor takes a RoomMaxStateModel
 * and fills in the header text, the original price, the remark options and the price-plan choices,
 * which depend on the order's standard type and guest source. SaveChangeRoom reads the target
 * room, new price, chosen plan, NewRoomTypeCode and ActivityCode as set before the call. It checks
 * room state and leftover door cards, then asks RoomConnect.ChangeRoom to make the change. When
 * the chosen plan is manual pricing, ChangePriceVerify first checks the new price against a floor
 * taken from GetStandPrice, whose helpers fall back from a specific price table to a room-type
 * column. On success it sends lock and external notifications, writes an anomaly record, prints
 * and updates the order, while RefreshSelectRoom separately rebuilds the feature list for the
 * selected room.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Collections.ObjectModel;
using Model;
using Model.UserService;
using Model.HotelService;
using Model.ServiceConnect;
using Model.RoomService;
using Common.ViewModelBase;
using Common;
using Common.Event;
using Model.RoomModels;
using Common.ShowWindow;
using Common.InterfaceFile.DoorLock;


namespace RoomManager.ViewModel
{
    /// <summary>
    /// State is filled once by the constructor and then read by SaveChangeRoom; the list properties
    /// never hand back null through their getters, because each getter creates an empty collection
    /// when the backing field is null.
    /// </summary>
    public class ChangeRoomViewModel : BaseViewModel
    {
        /// <summary>
        /// 新房间的类型代码
        /// </summary>
        private string _NewRoomTypeCode;

        /// <summary>
        /// 房间类型代码
        /// </summary>
        public string NewRoomTypeCode
        {
            // Nothing in this class assigns it, yet GetStandPrice passes it as the room type code
            // to every rate helper. It must therefore hold the target room's type before a manual
            // price is verified.
            get { return _NewRoomTypeCode; }
            set { _NewRoomTypeCode = value; this.RaisePropertyChanged("NewRoomTypeCode"); }
        }

        /// <summary>
        /// 房间活动代码
        /// </summary>
        private string _ActivityCode;

        /// <summary>
        /// 房间活动代码
        /// </summary>
        public string ActivityCode
        {
            // Nothing here assigns it; it is passed unchanged as the last argument of
            // RoomConnect.ChangeRoom.
            get { return _ActivityCode; }
            set { _ActivityCode = value; this.RaisePropertyChanged("ActivityCode"); }
        }



        /// <summary>
        /// 原房费
        /// </summary>
        private decimal _price;

        /// <summary>
        /// 原房费
        /// </summary>
        public decimal Price
        {
            // Seeded from the state model's _price in the constructor and written to the anomaly
            // record as the old price; the change itself is made with _NewPrice.
            get { return _price; }
            set { _price = value; this.RaisePropertyChanged("Price"); }
        }

        /// <summary>
        /// 新房费
        /// </summary>
        private decimal _new_price;

        /// <summary>
        /// 新房费
        /// </summary>
        public decimal _NewPrice
        {
            // Starts at 0 in the constructor. It is the price sent to ChangeRoom and
            // AbandonedBreakFast, and under a manual plan it may not fall below the floor computed
            // in ChangePriceVerify.
            get { return _new_price; }
            set { _new_price = value; this.RaisePropertyChanged("_NewPrice"); }
        }

        private string eventTitle;

        /// <summary>
        /// 窗口标题
        /// </summary>
        public string EventTitle
        {
            get { return eventTitle; }
            set { eventTitle = value; this.RaisePropertyChanged("EventTitle"); }
        }

        /// <summary>
        /// 入住登记综合状态
        /// </summary>
        private RoomMaxStateModel _maxstatemodel;

        /// <summary>
        /// 入住登记综合状态
        /// </summary>
        public RoomMaxStateModel _MaxStateModel
        {
            // Supplies the order number, room code, room number, type title and old price that the
            // constructor, GetStandPrice and SaveChangeRoom read.
            get { return _maxstatemodel; }
            set { _maxstatemodel = value; this.RaisePropertyChanged("_MaxStateModel"); }
        }
        /// <summary>
        /// 房间信息列表
        /// </summary>
        private ObservableCollection<Model.RoomInfoTemplateModel> _roominfolist;
        /// <summary>
        /// 房间信息列表
        /// </summary>
        public ObservableCollection<Model.RoomInfoTemplateModel> _RoomInfoList
        {
            get
            {
                // Creating the list on first read lets RefreshSelectRoom call Clear and Add
                // without a null check.
                if (_roominfolist == null)
                {
                    _roominfolist = new ObservableCollection<RoomInfoTemplateModel>();
                }
                return _roominfolist;
            }
            set { _roominfolist = value; this.RaisePropertyChanged("RoomInfoList"); }
        }

        /// <summary>
        /// 新房间号
        /// </summary>
        private string _roomno;
        /// <summary>
        /// 新房间号
        /// </summary>
        public string _RoomNo
        {
            // Holds the number of the room being left, copied from the state model. It becomes the
            // old room in the anomaly record and the print request, while _SelectRoomNo names the
            // target.
            get { return _roomno; }
            set { _roomno = value; this.RaisePropertyChanged("_RoomNo"); }
        }

        /// <summary>
        /// 中台业务备注列表
        /// </summary>
        private ObservableCollection<THBusinessRemark> _businessremarklist;

        /// <summary>
        /// 中台业务备注列表
        /// </summary>
        public ObservableCollection<THBusinessRemark> _BusinessRemarkList
        {
            get
            {
                // The constructor replaces this list with the service result; if that result is
                // null, the next read turns it back into an empty list.
                if (_businessremarklist == null)
                {
                    _businessremarklist = new ObservableCollection<THBusinessRemark>();
                }
                return _businessremarklist;
            }
            set { _businessremarklist = value; this.RaisePropertyChanged("_BusinessRemarkList"); }
        }

        /// <summary>
        /// 选中备注
        /// </summary>
        private string _selectremark;
        /// <summary>
        /// 选中备注
        /// </summary>
        public string _SelectRemark
        {
            // Reset to empty in the constructor and copied verbatim into the anomaly record and
            // the print request.
            get { return _selectremark; }
            set { _selectremark = value; this.RaisePropertyChanged("_SelectRemark"); }
        }

        /// <summary>
        /// 选中房间号
        /// </summary>
        private string _selectroomno;
        /// <summary>
        /// 选中房间号
        /// </summary>
        public string _SelectRoomNo
        {
            // Target room number. SaveChangeRoom rejects a null, empty or whitespace value, and
            // RefreshSelectRoom looks rooms up by it.
            get { return _selectroomno; }
            set { _selectroomno = value; this.RaisePropertyChanged("_SelectRoomNo"); }
        }

        /// <summary>
        /// 窗口头信息
        /// </summary>
        private string _headertext;
        /// <summary>
        /// 窗口头信息
        /// </summary>
        public string _HeaderText
        {
            // Built in the constructor as room number, type title and guest name, joined by two
            // spaces each.
            get { return _headertext; }
            set { _headertext = value; this.RaisePropertyChanged("_HeaderText"); }
        }

        /// <summary>
        /// 修改房价选项
        /// </summary>
        private PlanModel _newpriceplan;
        /// <summary>
        /// 修改房价选项
        /// </summary>
        public PlanModel _NewPricePlan
        {
            // SaveChangeRoom compares its _Plan with the literal "手工房价" to decide whether price
            // checks apply, and converts its _Id to int for ChangeRoom. It must be non-null by
            // that call, or the resulting exception is reported by the outer catch.
            get { return _newpriceplan; }
            set { _newpriceplan = value; this.RaisePropertyChanged("_NewPricePlan"); }
        }

        /// <summary>
        /// 原修改房价选项
        /// </summary>
        private PlanModel _oldpriceplan;
        /// <summary>
        /// 原修改房价选项
        /// </summary>
        public PlanModel _OldPricePlan
        {
            // Set in the constructor to the plan whose _Id equals the state model's _is_handprice,
            // and null when no plan matches; its _Plan goes into the anomaly record.
            get { return _oldpriceplan; }
            set { _oldpriceplan = value; this.RaisePropertyChanged("_OldPricePlan"); }
        }

        /// <summary>
        /// 修改房价选项列表
        /// </summary>
        private ObservableCollection<PlanModel> _planlist;
        /// <summary>
        /// 修改房价选项列表
        /// </summary>
        public ObservableCollection<PlanModel> _PlanList
        {
            get
            {
                // Filled only by the constructor, with ids "0" and "1" and, when _is_handprice is
                // "2", a third entry with id "2".
                if (_planlist == null)
                {
                    _planlist = new ObservableCollection<PlanModel>();
                }
                return _planlist;
            }
            set { _planlist = value; this.RaisePropertyChanged("_PlanList"); }
        }

        /// <summary>
        /// 新修改房价选项列表
        /// </summary>
        private ObservableCollection<PlanModel> _newplanlist;
        /// <summary>
        /// 新修改房价选项列表
        /// </summary>
        public ObservableCollection<PlanModel> _NewPlanList
        {
            get
            {
                if (_newplanlist == null)
                {
                    _newplanlist = new ObservableCollection<PlanModel>();
                }
                return _newplanlist;
            }
            set { _newplanlist = value; this.RaisePropertyChanged("_NewPlanList"); }
        }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ChangeRoomViewModel(RoomMaxStateModel _maxmodel)
        {
            // Display and price values are copied from the state model before any service is
            // queried, so _RoomNo keeps the original room number for later reporting.
            _RoomNo = _maxmodel._room_no;
            _MaxStateModel = _maxmodel;
            _HeaderText = _maxmodel._room_no + "  " + _maxmodel._room_type_title + "  " + _maxmodel._name;
            _NewPrice = 0;
            Price = _maxmodel._price;
            // Remark choices come from the hotel service, filtered by business type "YD_HF".
            _BusinessRemarkList = ServiceConnect.HotelConnect.SearchHBusinessRemark(new THBusinessRemark { _busi_type = "YD_HF" });
            _SelectRemark = string.Empty;
            // GetStandardType and GetGuestSourceType each query the order again. The standard type
            // picks which id "0" plan text is offered, and for StandardType.全天 the guest source
            // picks the variant.
            short? standardType = this.GetStandardType(_maxmodel._order_no);
            // If an order is found but its _standard_type is null, GetStandardType returns null
            // and no case matches. Only the optional id "2" plan can then be added, and
            // _OldPricePlan may stay null.
            switch (standardType)
            {
                case (short)Common.Enums.StandardType.全天:
                    string guestSourceType = this.GetGuestSourceType(_maxmodel._order_no);
                    // The guest source code comes from GetGuestSourceType: "1" for a member
                    // account, "2" for a unit account, "3" for a medi code, and "4" (the default
                    // branch) for anything else.
                    switch (guestSourceType)
                    {
                        case "1":
                            // Every branch adds id "0" with its own constant first, then id "1"
                            // with Common.Constants.FJFASGFJ, so ids "0" and "1" always exist when
                            // a case matches.
                            _PlanList.Add(new PlanModel { _Id = "0", _Plan = Common.Constants.FJFAHY });
                            _PlanList.Add(new PlanModel { _Id = "1", _Plan = Common.Constants.FJFASGFJ });
                            break;
                        case "2":
                            _PlanList.Add(new PlanModel { _Id = "0", _Plan = Common.Constants.FJFADW });
                            _PlanList.Add(new PlanModel { _Id = "1", _Plan = Common.Constants.FJFASGFJ });
                            break;
                        case "3":
                            _PlanList.Add(new PlanModel { _Id = "0", _Plan = Common.Constants.FJFAZJ });
                            _PlanList.Add(new PlanModel { _Id = "1", _Plan = Common.Constants.FJFASGFJ });
                            break;
                        default:
                            _PlanList.Add(new PlanModel { _Id = "0", _Plan = Common.Constants.FJFASK });
                            _PlanList.Add(new PlanModel { _Id = "1", _Plan = Common.Constants.FJFASGFJ });
                            break;
                    }
                    break;
                case (short)Common.Enums.StandardType.钟点:
                    _PlanList.Add(new PlanModel { _Id = "0", _Plan = Common.Constants.FJFAZD });
                    _PlanList.Add(new PlanModel { _Id = "1", _Plan = Common.Constants.FJFASGFJ });
                    break;
                case (short)Common.Enums.StandardType.特殊:
                    _PlanList.Add(new PlanModel { _Id = "0", _Plan = Common.Constants.FJFATS });
                    _PlanList.Add(new PlanModel { _Id = "1", _Plan = Common.Constants.FJFASGFJ });
                    break;
                case (short)Common.Enums.StandardType.免费:
                    _PlanList.Add(new PlanModel { _Id = "0", _Plan = Common.Constants.FJFAMF });
                    _PlanList.Add(new PlanModel { _Id = "1", _Plan = Common.Constants.FJFASGFJ });
                    break;
            }
            // Only an _is_handprice of "2" adds the third plan, which lets the lookup below match
            // it.
            if (_maxmodel._is_handprice == "2")
            {
                _PlanList.Add(new PlanModel { _Id = "2", _Plan = Common.Constants.FJFAHDFJ });
            }
            // Matches on the string id, so _is_handprice "0", "1" or "2" selects that entry. Any
            // other value, including null, leaves _OldPricePlan null.
            _OldPricePlan = _PlanList.FirstOrDefault(p => p._Id == _MaxStateModel._is_handprice);
        }
        /// <summary>
        /// 获取订单标准类型
        /// </summary>
        /// <param name="orderNo">订单号</param>
        /// <returns></returns>
        private short? GetStandardType(string orderNo)
        {
            // Falls back to StandardType.全天 only when no order is found. A found order's
            // _standard_type is returned as is, even when it is null.
            short? standardType = (short)Common.Enums.StandardType.全天;
            ObservableCollection<TUOrder> orderList = ServiceConnect.UserConnect.SearchUOrder(new TUOrder { _order_no = orderNo });
            if (orderList.Count() > 0)
            {
                standardType = (short?)orderList.First()._standard_type;
            }
            return standardType;
        }
        /// <summary>
        /// 获取订单客人来源类型
        /// </summary>
        /// <param name="orderNo">订单号</param>
        /// <returns></returns>
        private string GetGuestSourceType(string orderNo)
        {
            // Checks run in order member account, unit account, medi code, so an order with both a
            // member and a unit account yields "1". An order with none of them, or no order at
            // all, yields "4".
            string guestSourceType = "4";
            ObservableCollection<TUOrder> orderList = ServiceConnect.UserConnect.SearchUOrder(new TUOrder { _order_no = orderNo });
            if (orderList.Count() > 0)
            {
                if (!string.IsNullOrWhiteSpace(orderList.First()._member_acc_no))
                {
                    guestSourceType = "1";
                }
                else if (!string.IsNullOrWhiteSpace(orderList.First()._unit_acc_no))
                {
                    guestSourceType = "2";
                }
                else if (!string.IsNullOrWhiteSpace(orderList.First()._medi_code))
                {
                    guestSourceType = "3";
                }
            }
            return guestSourceType;
        }

        /// <summary>
        /// 修改房价操作验证
        /// </summary>
        /// <param name="ord">当前选中的订单状态信息</param>
        private bool ChangePriceVerify(RoomMaxStateModel ord)
        {
            // Three gates run in order, and each failure shows a message and returns false: the
            // role permission Constants.TSQX0023, then the user's _allow_manual_price being
            // exactly 1 (null counts as 0), then the price floor.
            THUser user = Common.User.GetUser();
            if (!Common.User.VerifyRolePerm(Constants.TSQX0023))//是否有手工修改房费权限
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "当前用户没有手工房价权限" });
                return false;
            }
            if ((user._allow_manual_price ?? 0) != 1)//手工房价是否允许1:允许,0:不允许
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "当前用户有手工房价权限,但未设置打折下限" });
                return false;
            }
            // A null standard price counts as 0, which makes the floor 0, so any non-negative new
            // price passes.
            decimal standardPrice = GetStandPrice(ord) ?? 0;//标准房价
            // The discount lower limit is read in tenths, with null treated as 0. Example:
            // standard price 300 and limit 8 give 300 × (8 / 10) = 240, so a new price of 230 is
            // rejected and 240 passes.
            decimal minPrice = Convert.ToDecimal(standardPrice * (decimal)(((float?)user._discount_lower_limit ?? 0) / 10));//最低限价
            if (_NewPrice < minPrice)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = _SelectRoomNo + "房间价格不能低于" + minPrice.ToString() });
                return false;
            }
            return true;
        }

        /// <summary>
        /// 获取标准房价
        /// </summary>
        /// <param name="ord">订单信息</param>
        /// <returns></returns>
        private decimal? GetStandPrice(RoomMaxStateModel ord)
        {
            // Looks up the order again by the state model's order number; when none is found the
            // reference price is 0.
            TUOrder order = ServiceConnect.UserConnect.SearchUOrder(new TUOrder { _order_no = _MaxStateModel._order_no }).FirstOrDefault();
            if (order == null) return 0;
            // A null standard type is treated as StandardType.全天.
            short standardType = (short)(order._standard_type ?? (short)Common.Enums.StandardType.全天);
            string roomTypeCode = NewRoomTypeCode;
            string standard = order._standard;
            decimal? standardPrice = 0;
            // The outer switch keys on the literal market type and only decides which helper
            // serves StandardType.全天. 特殊 and 钟点 use the same helpers in every market, 免费 is 0, and
            // unknown types use GetSkRoomPrice. An unlisted market type behaves like "散客".
            switch (order._market_type)
            {
                case "散客":
                    switch (standardType)
                    {
                        case (short)Common.Enums.StandardType.全天:
                            standardPrice = GetSkRoomPrice(roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.特殊:
                            standardPrice = GetSpecilRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.钟点:
                            standardPrice = GetHourRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.免费:
                            standardPrice = 0;
                            break;
                        default:
                            standardPrice = GetSkRoomPrice(roomTypeCode);
                            break;
                    }
                    break;
                case "单位":
                    // The unit account number serves as the archives number for the protocol price
                    // table.
                    string archivesNo = order._unit_acc_no;
                    switch (standardType)
                    {
                        case (short)Common.Enums.StandardType.全天:
                            standardPrice = GetUnitRoomPrice(archivesNo, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.特殊:
                            standardPrice = GetSpecilRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.钟点:
                            standardPrice = GetHourRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.免费:
                            standardPrice = 0;
                            break;
                        default:
                            standardPrice = GetSkRoomPrice(roomTypeCode);
                            break;
                    }
                    break;
                case "中介":
                    // The order's medi code is the key into the medi rebate table.
                    string mediCode = order._medi_code;
                    switch (standardType)
                    {
                        case (short)Common.Enums.StandardType.全天:
                            standardPrice = GetMediRoomPrice(mediCode, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.特殊:
                            standardPrice = GetSpecilRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.钟点:
                            standardPrice = GetHourRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.免费:
                            standardPrice = 0;
                            break;
                        default:
                            standardPrice = GetSkRoomPrice(roomTypeCode);
                            break;
                    }
                    break;
                case "会员":
                    // The order's member account number is passed as the member type code for the
                    // member price table.
                    string memberTypeCode = order._member_acc_no;
                    switch (standardType)
                    {
                        case (short)Common.Enums.StandardType.全天:
                            standardPrice = GetVipRoomPrice(memberTypeCode, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.特殊:
                            standardPrice = GetSpecilRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.钟点:
                            standardPrice = GetHourRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.免费:
                            standardPrice = 0;
                            break;
                        default:
                            standardPrice = GetSkRoomPrice(roomTypeCode);
                            break;
                    }
                    break;
                default:
                    switch (standardType)
                    {
                        case (short)Common.Enums.StandardType.全天:
                            standardPrice = GetSkRoomPrice(roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.特殊:
                            standardPrice = GetSpecilRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.钟点:
                            standardPrice = GetHourRoomPrice(standard, roomTypeCode);
                            break;
                        case (short)Common.Enums.StandardType.免费:
                            standardPrice = 0;
                            break;
                        default:
                            standardPrice = GetSkRoomPrice(roomTypeCode);
                            break;
                    }
                    break;
            }
            return standardPrice;
        }

        /// <summary>
        /// 根据房间类型代码获取会员散客价
        /// </summary>
        /// <param name="roomTypeCode">房间类型代码</param>
        private decimal? GetSkRoomPrice(string roomTypeCode)
        {
            // Starts at 0 and only changes when a default member type exists. The member price
            // table's _discount_price comes first, with the room type's _individual_price as the
            // fallback.
            decimal? price = 0;
            // Takes the first member type whose _system_default is "0". If there is none, the
            // result stays 0 and the room-type fallback is never reached.
            TUMemberType memberType = ServiceConnect.UserConnect.SearchUMemberType(new TUMemberType { _system_default = "0" }).FirstOrDefault();//会员散客类型
            if (memberType != null)
            {
                TURoomPrice vipPrice = ServiceConnect.UserConnect.QueryURoomPrice(new TURoomPrice { _type_code = memberType._type_code, _roomtype_code = roomTypeCode }).FirstOrDefault();//会员类型房价
                if (vipPrice != null)
                {
                    price = vipPrice._discount_price;
                }
                else
                {
                    TRRoomType roomType = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = roomTypeCode }).FirstOrDefault();//房间类型信息
                    if (roomType != null)
                    {
                        price = roomType._individual_price;
                    }
                }
            }
            return price;
        }


        /// <summary>
        /// 根据标准代码和房间类型代码获取特殊房价
        /// </summary>
        /// <param name="standardCode">房价代码</param>
        /// <param name="roomTypeCode">房间类型代码</param>
        private decimal? GetSpecilRoomPrice(string standardCode, string roomTypeCode)
        {
            // A special price record for the plan code and room type gives _full_price; otherwise
            // the room type's _market_price; otherwise 0. A found record with a null price returns
            // null, which ChangePriceVerify turns into 0.
            decimal? price = 0;
            TRSpecialRoomPrice specialPrice = ServiceConnect.RoomConnect.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { _plan_code = standardCode, _room_code = roomTypeCode }).FirstOrDefault();//特殊房价
            if (specialPrice != null)
            {
                price = specialPrice._full_price;
            }
            else
            {
                TRRoomType roomType = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = roomTypeCode }).FirstOrDefault();//房间类型信息
                if (roomType != null)
                {
                    price = roomType._market_price;
                }
            }
            return price;
        }

        /// <summary>
        /// 根据标准代码和房间类型代码获取钟点房钟点房价
        /// </summary>
        /// <param name="standardCode"></param>
        /// <param name="roomTypeCode"></param>
        private decimal? GetHourRoomPrice(string standardCode, string roomTypeCode)
        {
            // An hour price record keyed by _z_code and room type gives _price, falling back to
            // the room type's _hours_price and then 0.
            decimal? price = 0;
            TRHourRoomPrice hourPrice = ServiceConnect.RoomConnect.SearchRHourRoomPrice(new TRHourRoomPrice { _z_code = standardCode, _room_code = roomTypeCode }).FirstOrDefault();//钟点房房价
            if (hourPrice != null)
            {
                price = hourPrice._price;
            }
            else
            {
                TRRoomType roomType = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = roomTypeCode }).FirstOrDefault();//房间类型信息
                if (roomType != null)
                {
                    price = roomType._hours_price;
                }
            }
            return price;
        }


        /// <summary>
        /// 根据单位编号和房间类型代码获取单位协议价
        /// </summary>
        /// <param name="archivesNo">单位编号</param>
        /// <param name="roomTypeCode"></param>
        private decimal? GetUnitRoomPrice(string archivesNo, string roomTypeCode)
        {
            // A protocol price for the archives number and room type gives _price, falling back to
            // the room type's _agreement_price and then 0.
            decimal? price = 0;
            TUProtocolPrice uProtocolPrice = ServiceConnect.UserConnect.SearchUProtocolPrice(new TUProtocolPrice { _archives_no = archivesNo, _room_type_code = roomTypeCode }).FirstOrDefault();//单位协议房价
            if (uProtocolPrice != null)
            {
                price = uProtocolPrice._price;
            }
            else
            {
                TRRoomType roomType = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = roomTypeCode }).FirstOrDefault();//房间类型信息
                if (roomType != null)
                {
                    price = roomType._agreement_price;
                }
            }
            return price;
        }

        /// <summary>
        /// 根据中介代码和房间类型代码获取中介协议价
        /// </summary>
        /// <param name="mediCode">中介代码</param>
        /// <param name="roomTypeCode">房间类型代码</param>
        private decimal? GetMediRoomPrice(string mediCode, string roomTypeCode)
        {
            // A medi rebate record for the medi code and room type gives _room_price, falling back
            // to the room type's _mediation_price and then 0.
            decimal? price = 0;
            TUMedRakeBack mediRoomPrice = ServiceConnect.UserConnect.SearchUMedRakeBack(new TUMedRakeBack { _medi_code = mediCode, _room_type_code = roomTypeCode }).FirstOrDefault();//中介协议房价
            if (mediRoomPrice != null)
            {
                price = mediRoomPrice._room_price;
            }
            else
            {
                TRRoomType roomType = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = roomTypeCode }).FirstOrDefault();//房间类型信息
                if (roomType != null)
                {
                    price = roomType._mediation_price;
                }
            }
            return price;
        }


        /// <summary>
        /// 根据房价类型代码和房间类型代码获取会员类型房价
        /// </summary>
        /// <param name="memberTypeCode">会员类型代码</param>
        /// <param name="roomTypeCode">房间类型代码</param>
        private decimal? GetVipRoomPrice(string memberTypeCode, string roomTypeCode)
        {
            // The same table as GetSkRoomPrice, but keyed by the given type code, and its fallback
            // is the room type's _members_price rather than _individual_price.
            decimal? price = 0;
            TURoomPrice vipPrice = ServiceConnect.UserConnect.QueryURoomPrice(new TURoomPrice { _type_code = memberTypeCode, _roomtype_code = roomTypeCode }).FirstOrDefault();//会员类型房价
            if (vipPrice != null)
            {
                price = vipPrice._discount_price;
            }
            else
            {
                TRRoomType roomType = ServiceConnect.RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = roomTypeCode }).FirstOrDefault();//房间类型信息
                if (roomType != null)
                {
                    price = roomType._members_price;
                }
            }
            return price;
        }
        /// <summary>
        /// 换房操作
        /// </summary>
        public bool SaveChangeRoom()
        {
            // The target room must be chosen before anything else; without it no service is
            // called.
            if (string.IsNullOrWhiteSpace(_SelectRoomNo))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "请选择房间" });
                return false;
            }
            // Price limits apply only when the chosen plan's text equals the literal exactly. With
            // no plan chosen, or any other plan, this check is skipped.
            if (_NewPricePlan != null && "手工房价".Equals(_NewPricePlan._Plan))//手工房价
            {
                bool verify = ChangePriceVerify(_MaxStateModel);
                if (!verify)
                {
                    return false;
                }
            }
            // From here one catch shows any exception's message and returns false. That covers
            // failed parses of system constants and null lookups, while later inner try blocks
            // keep their own failures from reaching it.
            try
            {
                //选择新房间
                TRRoom newRoom = ServiceConnect.RoomConnect.SearchRRoom(new TRRoom { _room_no = _SelectRoomNo }).FirstOrDefault();
                // Only a new room whose _room_state_code is "VD" triggers the system-constant
                // lookup by name. A value of 0 blocks the change; any other integer allows it.
                if (newRoom._room_state_code.Equals("VD"))
                {
                    if (int.Parse(ServiceConnect.HotelConnect.SearchHSysConstant(new THSysConstant { _name = "脏房是否允许入住" }).First()._first_value) == 0)
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "脏房不允许入住，需要脏房允许入住请改相关全局参数" });
                        return false;
                    }
                }

                //原房间
                TRRoom oldRoom = ServiceConnect.RoomConnect.SearchRRoom(new TRRoom { _room_code = _MaxStateModel._room_code }).FirstOrDefault();
                // When the housekeeping setting returns true, the room being left must have
                // service state "ROOM_CHK_OK".
                if (Common.Control.HousekeepSetControl.SearchHouseSet())
                {
                    if (oldRoom._room_service_state_code != "ROOM_CHK_OK")
                    {
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "该房间非OK状态,不允许换房!" });
                        return false;
                    }
                }

                //订单信息
                TUOrder tuorder = ServiceConnect.UserConnect.SearchUOrder(new TUOrder { _order_no = _MaxStateModel._order_no }).FirstOrDefault();
                // Unlike the dirty-room setting, this constant is looked up by code. Only the
                // value 1 enables the door-card handling below.
                int fkstate = int.Parse(ServiceConnect.HotelConnect.SearchHSysConstant(new THSysConstant { _code = "C_QFK" }).First()._first_value);//欠费卡是否启用

                if (fkstate == 1)
                {
                    // 对原房卡信息进行变更
                    int cardnum = oldRoom._card_num ?? 0;
                    // Card handling runs only when the old room still records issued cards (null
                    // counts as 0).
                    if (cardnum > 0)
                    {
                        DoorLockModel door = new DoorLockModel();
                        door.TrRoom = oldRoom;
                        door.CheckInTime = tuorder._check_in_time;
                        door.DueCheckOutTime = tuorder._due_check_out_time;
                        List<DoorLockModel> doorlist = new List<DoorLockModel>();
                        doorlist.Add(door);
                        // The door-lock dialog runs modally for the old room with the order's stay
                        // times. The room is then re-read by room number to see how many cards
                        // remain.
                        DoorLockNew doorLock = new DoorLockNew(doorlist, 3, 0);
                        doorLock.ShowDialog();
                        var list = ServiceConnect.RoomConnect.SearchRRoom(new TRRoom { _room_no = oldRoom._room_no }).ToList();
                        if (list.Count > 0)
                        {
                            int resultnum = list.First()._card_num ?? 0;
                            // Leftover cards need both the user's confirmation and authority
                            // Constants.TSQX0036. Each pass then lowers the stored count by one;
                            // for example 2 remaining cards are written back as 1.
                            if (resultnum > 0)
                            {
                                var dialog = UMessageBox.Show(Constants.TOOLTIPTITLE, "房卡未清，是否无卡退房?");
                                // Proceeds only when the dialog result is true; false or null ends
                                // the method with false before anything changes.
                                if (!(dialog.GetValueOrDefault() && dialog.HasValue))
                                {
                                    return false;
                                }
                                else
                                {
                                    if (!User.VerifyAuthority(Constants.TSQX0036))//无卡退房权限
                                    {
                                        return false;
                                    }
                                    ServiceConnect.RoomConnect.UpdateRoomLock(new TRRoom { _id = list.First()._id, _card_num = resultnum - 1 });
                                }
                            }
                        }
                    }
                }
                // _NewPricePlan._Id holds "0", "1" or "2" from the plan list and is converted to
                // the integer plan code sent with the change.
                string status = ServiceConnect.RoomConnect.ChangeRoom(_MaxStateModel._order_no, oldRoom, newRoom, _NewPrice, Convert.ToInt32(_NewPricePlan._Id), ActivityCode);

                // Anything other than Constants.SUCCESS is shown as returned by the service, and
                // the method returns false with no follow-up steps.
                if (status.Equals(Constants.SUCCESS))
                {
                    // The IoT lock call is made only for rooms with interface code "LockIoT800". A
                    // result other than "Success" is shown but does not stop the remaining steps.
                    if (newRoom._interface_code == "LockIoT800")
                    {
                        string status006 = DoorLockProcess.LockIoT800ChangeRoom(oldRoom._room_no, newRoom._room_no);
                        if (status006 != "Success")
                        {
                            Common.Event.CustomShowMessage.ShowMessage(null, new Common.Event.EventHandlerArgs() { Message = status006 });
                        }
                    }
                    // Sends the change to the Quhuhu service, using the current user's
                    // _qly_hotel_code with the new and old room numbers.
                    string dept = Common.User.GetUser()._qly_hotel_code;
                    Model.ServiceConnect.UserConnect.QuhuhuChangeRoom(dept, newRoom._room_no, oldRoom._room_no, _MaxStateModel._order_no, "去呼呼换房操作");
                    // The room codes are passed as a quoted, comma-separated list; codes A and B
                    // become "'A','B'".
                    Common.MessageEx.RefreshRoomStateEx("'" + oldRoom._room_code + "','" + newRoom._room_code + "'");
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "换房成功!" });
                    // rid holds the id returned for the anomaly record.
                    long rid = 0;
                    //插入房间异动表
                    try
                    {
                        // Records the old and new room numbers, plan texts and prices.
                        // _OldPricePlan being null throws here, and that exception is shown by the
                        // catch below rather than ending the method.
                        TRAnomaly anomal = new TRAnomaly
                        {
                            _anomalytypecode = "YD-HF",
                            _roomcode = _MaxStateModel._room_code,
                            _oldroom = _RoomNo,
                            _newroom = _SelectRoomNo,
                            _newpriceplan = _NewPricePlan._Plan,//新方案
                            _oldpriceplan = _OldPricePlan._Plan,//原方案
                            _oldprice = Convert.ToString(Price),
                            _newprice = Convert.ToString(_NewPrice),//房费
                            _employee = User.GetUser()._name,
                            _remark = _SelectRemark,
                            _createtime = DateTime.Now
                        };
                        rid = ServiceConnect.RoomConnect.SaveRAnomaly(anomal);
                        // The change has already been saved and reported by now. A result of -1 or
                        // less shows a further message and returns false, which skips printing,
                        // the door-lock step and the order updates.
                        if (rid <= -1) { CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "房间异动更新失败" }); return false; }
                    }
                    catch (Exception)
                    {
                        // An exception here only shows a message; execution continues with
                        // printing.
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "房间异动更新异常" });
                    }
                    // Printing, room update, door-lock UI and order updates share this block, so a
                    // failure in any of them shows one message and the method still returns true.
                    try
                    {
                        //打印换房单
                        Model.HotelService.RoomChangePrintModelS roomChangPrintModel = Model.ServiceConnect.HotelConnect.GetRoomChangePrintDataSource(_RoomNo, _MaxStateModel._room_type_title, _MaxStateModel._price.ToString("#0.00"), _SelectRemark, _MaxStateModel._order_no, User.GetUser()._hotel_code);
                        roomChangPrintModel.IsPintDescribe = "换房单";
                        roomChangPrintModel.DataID = new List<string>() { _MaxStateModel._order_no }.ToArray();
                        PrintDocument.CommonPrintNew.Print(roomChangPrintModel, null);

                        // Width holds the local locker setting; only the value "1" opens the
                        // door-lock UI for the new room.
                        String Width = Common.LocalConfigProperties.GetLocalSettingLockerIsActived();
                        // Sends only the new room's code, id and number to UpdateorAddRRoom.
                        TRRoom room = new TRRoom { _room_code = newRoom._room_code, _id = newRoom._id, _room_no = newRoom._room_no };
                        ServiceConnect.RoomConnect.UpdateorAddRRoom(room);

                        DoorLockModel door = new DoorLockModel();
                        List<DoorLockModel> doorlist = new List<DoorLockModel>();
                        door.TrRoom = newRoom;
                        door.DueCheckOutTime = tuorder._due_check_out_time;
                        door.CheckInTime = tuorder._check_in_time;
                        doorlist.Add(door);
                        if (Width.Equals("1"))
                        {
                            Common.DoorLockProcess.ShowDoorLockUI(doorlist, 0, 0);
                        }

                        // Built while tuorder._room_no still holds the old room number, so the
                        // remark keeps the original remark and names both the old and the new
                        // room.
                        tuorder._remark = "原房备注:" + tuorder._remark + "|由" + tuorder._room_no + "换房到" + newRoom._room_no;

                        // This call must come before the next line: it receives the old room
                        // number from tuorder and the new number separately, along with the new
                        // price.
                        Model.ServiceConnect.UserConnect.AbandonedBreakFast(tuorder._order_no, tuorder._room_no, tuorder._remark, tuorder._hotelcode, newRoom._room_no, _NewPrice);
                        tuorder._room_no = newRoom._room_no;

                        //天数
                        DateTime due_checkout_time = DateTime.Parse(DateTime.Parse(tuorder._due_check_out_time.ToString()).ToString("yyyy-MM-dd"));
                        DateTime toaday = DateTime.Parse(DateTime.Now.ToString("yyyy-MM-dd"));
                        TimeSpan t = due_checkout_time - toaday;
                        tuorder._days = int.Parse(t.TotalDays.ToString());
                        // A zero-day stay is raised to 1; negative counts are left as they are.
                        if (tuorder._days == 0 && tuorder._days != null) //如零则强制为1号
                        {
                            tuorder._days = 1;
                        }
                        // The order's check-in time moves to the current moment after the change.
                        tuorder._check_in_time = DateTime.Now;
                    }
                    catch (Exception)
                    {
                        // Only reached for failures inside this block; the room change itself has
                        // already succeeded.
                        CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = "打印换房单异常" });
                    }
                }
                else
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = status });
                    return false;
                }
            }
            catch (Exception ex)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs { Message = ex.Message });
                return false;
            }

            // Reached after a successful change, even if the anomaly or print steps only showed
            // error messages.
            return true;
        }

        /// <summary>
        /// 刷新新房间
        /// </summary>
        public void RefreshSelectRoom()
        {
            // Clearing first means a null selection or a failed lookup leaves an empty list rather
            // than the previous room's features.
            _RoomInfoList.Clear();
            if (_SelectRoomNo == null) return;
            TRRoom[] gridTroomList = ServiceConnect.RoomConnect.SearchRRoom(new TRRoom { _room_no = _SelectRoomNo });
            // Features are shown only when the room number matches exactly one room.
            if (gridTroomList != null && gridTroomList.Count() == 1)
            {
                // The orientation entry is always added first, even when _toward is null or empty.
                _RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = gridTroomList[0]._toward });
                // Each flag adds a fixed label. Example: _road 1, _window 1, _quiet 0, _smokeless
                // 1 gives orientation, then the window label, then the smoke-free label.
                if (gridTroomList[0]._road == 0)
                {
                    _RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "不靠马路" });
                }
                if (gridTroomList[0]._window == 1)
                {
                    _RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "有窗" });
                }
                if (gridTroomList[0]._quiet == 1)
                {
                    _RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "安静" });
                }
                if (gridTroomList[0]._smokeless == 1)
                {
                    _RoomInfoList.Add(new RoomInfoTemplateModel { RoomInfo = "无烟房" });
                }
            }
        }
    }
}
