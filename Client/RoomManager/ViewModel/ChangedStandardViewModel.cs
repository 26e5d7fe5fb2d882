/*
 * Lets a user switch one occupied room's current order between four mutually exclusive check-in
 * standard modes (normal, hourly, preferential and free) and submit the change. Each mode setter
 * clears the other flags through their backing fields, then reloads CheckInStandardObc, the due
 * checkout time and Price. Normal and free modes pick a loader by whether the room has a member
 * account, a medi code, a unit account or none. Assigning SelectCheckInStandard recomputes
 * checkout and price for whichever flag is set, so the flags are set before the first item is
 * selected. Init must run after construction; Save then validates, submits through
 * ChangeInStandard and records an anomaly entry.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common.ViewModelBase;
using Model;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserModels;
using Model.UserService;
using Common.Event;
namespace RoomManager.ViewModel
{
    public class ChangedStandardViewModel : BaseViewModel
    {
        /// <summary>
        /// The room's current stay. It supplies the order number, room and room type codes,
        /// check-in time, days, hand-price flag, stored price and the customer identifiers that
        /// choose the loader; it is never reassigned.
        /// </summary>
        private readonly RoomMaxStateModel _roomMaxStateModel;
        /// <summary>
        /// Due checkout time, written by the customer loaders and by the mode and selection
        /// setters. Save copies it into the order as is, so the last computation before Save is the
        /// one submitted.
        /// </summary>
        private DateTime _checkOutTime;
        /// <summary>
        /// The leading space matters because this is appended directly to a short date string, so a
        /// date followed by " 12:00" parses as noon of that day.
        /// </summary>
        private string _otherTime = " 12:00";
        /// <summary>
        /// No property setter runs here, so _freeStandard keeps its initial true and nothing is
        /// loaded until Init is called.
        /// </summary>
        public ChangedStandardViewModel(RoomMaxStateModel maxmodel)
        {
            this._roomMaxStateModel = maxmodel;
            // Header is room number, room type title and name, joined by two spaces each.
            HeaderText = maxmodel._room_no + "  " + maxmodel._room_type_title + "  " + maxmodel._name;
        }


        public void Init()
        {
            // Setting the property, not the field, runs the NormalStandard setter, which clears
            // the other modes and loads standards and price for the room's customer kind.
            NormalStandard = true;
            // Display stays true unless the current user fails the role-permission check for the
            // given constant.
            if (!Common.User.VerifyRolePerm(Common.Constants.TSQX0052))
            {
                Display = false;
            }
        }
        /// <summary>
        /// 保存
        /// </summary>
        public bool Save()
        {
            // An order number is required because both the change and the existing-order lookup
            // below are keyed on it.
            if (string.IsNullOrEmpty(_roomMaxStateModel._order_no))
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "该订单数据异常,无法修改入住标准!" });
                return false;
            }
            // The SelectCheckInStandard getter never returns null because it creates an empty
            // item, so an unfilled selection shows up here as a null StandardCode.
            if (SelectCheckInStandard.StandardCode == null)
            {
                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "入住标准不能为空" });
                return false;
            }
            TUOrder tUOrder = new TUOrder();
            // Standard type codes follow the mode flags: normal 1, hourly 2, free 4, and 3 for the
            // remaining preferential case. The checks run in the same order as in the
            // SelectCheckInStandard setter.
            if (NormalStandard)
            {
                tUOrder._standard_type = 1;
                // eventCode is assigned only when GetEventList matched an event. In that case the
                // order is marked with hand-price value 2 and carries the event code.
                if (!string.IsNullOrEmpty(eventCode))
                {
                    tUOrder._is_handprice = 2;
                    tUOrder._activity_code = eventCode;
                }
            }
            else if (HourStandard)
            {
                // Hourly mode needs at least one hour-room price row for the room type under any
                // plan; without one Save shows the message and returns false.
                if (RoomConnect.SearchRHourRoomPrice(new TRHourRoomPrice { _room_code = _roomMaxStateModel._room_type_code }).FirstOrDefault() == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "当前入住标准对应的房型未设置价格，请到后台设置！" });
                    return false;
                }
                tUOrder._standard_type = 2;
                // Only a stay whose hand-price flag is "1" skips this reset to 0.
                if (_roomMaxStateModel._is_handprice != "1")
                {
                    tUOrder._is_handprice = 0;
                }
                tUOrder._activity_code = string.Empty;
            }
            else if (FreeStandard)
            {
                tUOrder._standard_type = 4;
                tUOrder._is_handprice = 0;
                tUOrder._activity_code = string.Empty;
            }
            else
            {
                // Preferential mode uses the same guard as hourly mode, but checks special-room
                // price rows.
                if (RoomConnect.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { _room_code = _roomMaxStateModel._room_type_code }).FirstOrDefault() == null)
                {
                    CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "当前入住标准对应的房型未设置价格，请到后台设置！" });
                    return false;
                }
                tUOrder._standard_type = 3;
                if (_roomMaxStateModel._is_handprice != "1")
                {
                    tUOrder._is_handprice = 0;
                }
                tUOrder._activity_code = string.Empty;
            }
            // Price may be null here when the hour or special lookup found no rate for the
            // selected plan.
            tUOrder._order_no = _roomMaxStateModel._order_no;
            tUOrder._price = Price;
            tUOrder._due_check_out_time = _checkOutTime;
            tUOrder._standard = SelectCheckInStandard.StandardCode;
            // The existing order is read for two purposes: to compare its current standard type,
            // and later to record its old price and remark in the anomaly entry.
            var searchPrices = UserConnect.SearchUOrder(new TUOrder{_order_no = _roomMaxStateModel._order_no});
            if (searchPrices.Count> 0)
            {
                // When the order already has account rows of this business type and its standard
                // type is 1 or 4, switching to hourly or preferential is refused. For example, a
                // normal order (type 1) with such a row, switched to hourly, stops here and
                // returns false.
                var sprice = HotelConnect.SearchHAccounts(new THAccounts{_no=_roomMaxStateModel._order_no,_business_type= "YW-SR-FF-QRZ"});
                if (sprice.Count>0)
                {
                    if ((searchPrices.First()._standard_type == 1) || (searchPrices.First()._standard_type == 4))
                        {
                        if ((HourStandard == true) || PreferentialStandard == true)
                        {
                            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "已产生全日租,不允许转换成当前入住标准" });
                            return false;
                        }
                    }
                }
            }
            // On success the room state is refreshed for this room code. An anomaly row then
            // stores the old and new plan names and prices, with the old values taken from the
            // order as it was before the change.
            bool Ret=UserConnect.ChangeInStandard(tUOrder);
            if (Ret)
            {
                Common.MessageEx.RefreshRoomStateEx(_roomMaxStateModel._room_code);

                var ano = new TRAnomaly()
                {
                    _anomalytypecode = "YD-BZ",
                    _roomcode = _roomMaxStateModel._room_code,
                    _oldroom = _roomMaxStateModel._room_no,
                    _newroom = _roomMaxStateModel._room_no,
                    _newpriceplan = SelectCheckInStandard.StandardName,
                    _oldpriceplan = _roomMaxStateModel._standard_name,
                    _oldprice = Convert.ToString(searchPrices.First()._price),
                    _newprice = Convert.ToString(Price),
                    _employee = Common.User.GetUser()._name,
                    _remark = searchPrices.First()._remark,
                    _createtime = DateTime.Now
                };
                RoomConnect.SaveRAnomaly(ano);

                CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = Common.Constants.SUCCESS });
                return true;
            }
            // A false result from ChangeInStandard only shows the failure message; no anomaly row
            // is written.
            CustomShowMessage.ShowMessage(null, new EventHandlerArgs() { Message = "失败" });
            return false;
        }
        /// <summary>
        /// 获取价格
        /// </summary>
        private void GetSpecialPrice()
        {
            // Only hand-price flag "1" keeps the stored price here, whereas the customer loaders
            // also accept "2".
            if (_roomMaxStateModel._is_handprice == "1")
            {
                Price = _roomMaxStateModel._price;
                return;
            }
            // The room type comes from the room record, and the price row is matched on the
            // selected plan code plus that type. If no room row is found, Price is left unchanged;
            // if the room exists but no price row matches, Price becomes null.
            var rRoom = RoomConnect.SearchRRoom(new TRRoom { _room_code = _roomMaxStateModel._room_code });
            if (rRoom.Any())
            {
                var rSpecialRoomPrice = RoomConnect.SearchRSpecialRoomPrice(new TRSpecialRoomPrice { _plan_code = SelectCheckInStandard.StandardCode, _room_code = rRoom[0]._room_type_code });
                if (rSpecialRoomPrice.Any())
                {
                    Price = rSpecialRoomPrice[0]._full_price;
                }
                else
                {
                    Price = null;
                }
            }

        }

        /// <summary>
        /// 获取价格
        /// </summary>
        private void GetHourPrice()
        {
            // Only hand-price flag "1" keeps the stored price, as in GetSpecialPrice.
            if (_roomMaxStateModel._is_handprice == "1")
            {
                Price = _roomMaxStateModel._price;
                return;
            }
            var rRoom = RoomConnect.SearchRRoom(new TRRoom { _room_code = _roomMaxStateModel._room_code });
            if (rRoom.Any())
            {
                // Hour-room prices are matched by the selected hourly plan code (_z_code) and the
                // room's type code; the row's _price becomes Price, and no matching row sets Price
                // to null.
                var rHourRoomPrice = RoomConnect.SearchRHourRoomPrice(new TRHourRoomPrice { _z_code = SelectCheckInStandard.StandardCode, _room_code = rRoom[0]._room_type_code });
                if (rHourRoomPrice.Any())
                {
                    Price = rHourRoomPrice[0]._price;
                }
                else
                {
                    Price = null;
                }
            }

        }

        /// <summary>
        /// 散客获取
        /// </summary>
        private void GetGuestStandard()
        {
            // outTime is the check-in date plus the stay's days, kept as a short date string
            // without time. A missing check-in time becomes DateTime's default value. Example:
            // check-in on day D for 2 days gives day D+2.
            var outTime = _roomMaxStateModel._check_in_time.GetValueOrDefault().AddDays(_roomMaxStateModel._days).ToShortDateString();
            // The walk-in source of standards is the member type with _system_default "0". Without
            // one, checkout falls back to noon of outTime and the list is not rebuilt.
            var searchUMemberType = UserConnect.SearchUMemberType(new TUMemberType { _system_default = "0" });
            if (searchUMemberType.Count > 0)
            {
                CheckInStandardObc.Clear();
                // Standards are loaded whose code equals the member type's check-in standard, and
                // each is copied into CheckInStandardObc.
                var searchHStandard = HotelConnect.SearchHStandard(new THStandard { _standard_code = searchUMemberType[0]._checkin_standard });
                foreach (var standard in searchHStandard)
                {
                    var checkStandard = new CheckInStandard
                    {
                        StandardCode = standard._standard_code,
                        StandardName = standard._standard_name,
                        OutTime = standard._out_time
                    };
                    CheckInStandardObc.Add(checkStandard);
                }
                if (CheckInStandardObc.Count > 0)
                {
                    // This assignment runs the SelectCheckInStandard setter for the current mode
                    // before checkout is recomputed below.
                    SelectCheckInStandard = (CheckInStandardObc[0]);
                    // The standard's leave time replaces the clock part of outTime. If check-in
                    // was earlier than the clock time held in the C-LCRZ constant on the check-in
                    // day, one day is taken off. Example: check-in at 03:00 on day D for 2 days, a
                    // leave time of 12:00 and a constant of 06:00 give D+2 12:00, then D+1 12:00.
                    // First() needs the constant row to exist, and .Value needs a check-in time.
                    var coutTime = searchHStandard[0]._out_time;
                    if (coutTime != null)
                    {
                        var cTime = coutTime.Value.ToShortTimeString();
                        _checkOutTime = DateTime.Parse(outTime + " " + cTime);
                        var cinTime = _roomMaxStateModel._check_in_time.Value;
                        string lcCheckInTime = HotelConnect.SearchHSysConstant(new THSysConstant { _code = "C-LCRZ" }).First()._first_value;
                        if (cinTime < DateTime.Parse(cinTime.ToShortDateString() + " " + lcCheckInTime))
                        {
                            _checkOutTime = _checkOutTime.AddDays(-1);
                        }
                    }
                    else
                    {
                        // With no leave time, checkout is check-in plus days, keeping the check-in
                        // clock time and with no early-arrival adjustment.
                        _checkOutTime = _roomMaxStateModel._check_in_time.GetValueOrDefault().AddDays(_roomMaxStateModel._days);
                    }
                }
                else
                {
                    _checkOutTime = DateTime.Parse(outTime + _otherTime);
                }
            }
            else
            {
                _checkOutTime = DateTime.Parse(outTime + _otherTime);
            }
            // The default member type's discount price for this room type is preferred; when there
            // is none, the room type's individual price is used.
            var rRoom = RoomConnect.SearchRRoom(new TRRoom { _room_code = _roomMaxStateModel._room_code });
            if (rRoom.Any())
            {
                // The member-type price is looked up only when a default member type was found.
                var rPriceType = searchUMemberType.Take(1).SelectMany(t => UserConnect.QueryURoomPrice(new TURoomPrice { _type_code = t._type_code, _roomtype_code = rRoom[0]._room_type_code })).ToList();
                if (rPriceType.Any())
                {
                    Price = rPriceType[0]._discount_price;
                    // Hand-price flags "1" and "2" replace the looked-up rate with the stay's
                    // stored price and skip event pricing. Otherwise GetEventList may replace
                    // Price with an event price derived from this rate.
                    if (_roomMaxStateModel._is_handprice == "2" || _roomMaxStateModel._is_handprice == "1")
                    {
                        Price = _roomMaxStateModel._price;
                        return;
                    }
                    GetEventList((decimal)Price);
                }
                else
                {
                    var rRoomType = RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = rRoom[0]._room_type_code });
                    if (rRoomType.Any())
                    {
                        Price = rRoomType[0]._individual_price;
                        if (_roomMaxStateModel._is_handprice == "2" || _roomMaxStateModel._is_handprice == "1")
                        {
                            Price = _roomMaxStateModel._price;
                            return;
                        }
                        GetEventList((decimal)Price);
                    }
                }
            }

        }

        /// <summary>
        /// 会员获取
        /// </summary>
        private void GetMemberStandard()
        {
            string typeCode = string.Empty;
            // An unknown member account falls back entirely to the walk-in loader.
            var searchUMember = UserConnect.SearchUMember(new TUMember { _acc_no = _roomMaxStateModel._member_acc_no });
            if (!searchUMember.Any())
            {
                GetGuestStandard();
                return;
            }
            typeCode = searchUMember[0]._member_type;
            var outTime = _roomMaxStateModel._check_in_time.GetValueOrDefault().AddDays(_roomMaxStateModel._days).ToShortDateString();
            // The member's own type supplies the standards. If the type is not found, only
            // checkout changes, to noon of outTime; the list and Price stay as they were.
            var searchUMemberType = UserConnect.SearchUMemberType(new TUMemberType { _type_code = typeCode });
            if (searchUMemberType.Count > 0)
            {
                if (PreferentialStandard) // 特惠价不允许转换钟点房
                {
                    return;
                }
                // Like the preferential check above, this returns before the list, checkout and
                // Price are touched.
                if (HourStandard)
                {
                    return;
                }
                CheckInStandardObc.Clear();
                var searchHStandard = HotelConnect.SearchHStandard(new THStandard { _standard_code = searchUMemberType[0]._checkin_standard });
                foreach (var standard in searchHStandard)
                {
                    var checkStandard = new CheckInStandard
                    {
                        StandardCode = standard._standard_code,
                        StandardName = standard._standard_name,
                        OutTime = standard._out_time
                    };
                    CheckInStandardObc.Add(checkStandard);
                }
                if (CheckInStandardObc.Any())
                {
                    SelectCheckInStandard = (CheckInStandardObc[0]);
                    // The checkout rule matches the walk-in loader, including the C-LCRZ
                    // early-arrival adjustment, with the leave time formatted as "HH:mm".
                    var getOutTime = CheckInStandardObc[0].OutTime;
                    if (getOutTime != null)
                    {
                        var outTimeD = getOutTime.Value.ToString("HH:mm");
                        _checkOutTime = DateTime.Parse(outTime + " " + outTimeD);
                        var cinTime = _roomMaxStateModel._check_in_time.Value;
                        string lcCheckInTime = HotelConnect.SearchHSysConstant(new THSysConstant { _code = "C-LCRZ" }).First()._first_value;
                        if (cinTime < DateTime.Parse(cinTime.ToShortDateString() + " " + lcCheckInTime))
                        {
                            _checkOutTime = _checkOutTime.AddDays(-1);
                        }
                    }
                    else
                    {
                        _checkOutTime = _roomMaxStateModel._check_in_time.GetValueOrDefault().AddDays(_roomMaxStateModel._days);
                    }
                }
                else
                {
                    _checkOutTime = DateTime.Parse(outTime + " 12:00");
                }
                var rRoom = RoomConnect.SearchRRoom(new TRRoom { _room_code = _roomMaxStateModel._room_code });
                if (rRoom.Any())
                {
                    // The member type's discount price for the room type comes first, then the
                    // room type's members price, with the same hand-price override and event
                    // lookup as for walk-ins.
                    var rPriceType = UserConnect.QueryURoomPrice(new TURoomPrice { _type_code = typeCode, _roomtype_code = rRoom[0]._room_type_code });
                    if (rPriceType.Any())
                    {
                        Price = rPriceType[0]._discount_price;
                        if (_roomMaxStateModel._is_handprice == "2" || _roomMaxStateModel._is_handprice == "1")
                        {
                            Price = _roomMaxStateModel._price;
                            return;
                        }
                        GetEventList((decimal)Price);
                    }
                    else
                    {
                        var rRoomType = RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = rRoom[0]._room_type_code });
                        if (rRoomType.Any())
                        {
                            Price = rRoomType[0]._members_price;
                            if (_roomMaxStateModel._is_handprice == "2" || _roomMaxStateModel._is_handprice == "1")
                            {
                                Price = _roomMaxStateModel._price;
                                return;
                            }
                            GetEventList((decimal)Price);
                        }
                    }
                }
            }
            else
            {
                _checkOutTime = DateTime.Parse(outTime + " 12:00");
            }

        }

        /// <summary>
        /// 协议单位获取
        /// </summary>
        private void GetUnitStandard()
        {
            string typeCode = string.Empty;
            // The protocol unit is found by archive number, and its _standard field names the
            // check-in standard; an unknown unit falls back to the walk-in loader.
            var searchUMember = UserConnect.SearchUProtocolUnit(new TUProtocolUnit { _archives_no = _roomMaxStateModel._unit_acc_no });
            if (!searchUMember.Any())
            {
                GetGuestStandard();
                return;
            }
            typeCode = searchUMember[0]._standard;
            // Unlike the member and walk-in loaders, this sets the price before rebuilding the
            // list, and everything depends on finding the room record. With no room row, the list,
            // checkout and Price all stay unchanged.
            var rRoom = RoomConnect.SearchRRoom(new TRRoom { _room_code = _roomMaxStateModel._room_code });
            if (rRoom.Any())
            {
                // The unit's protocol price for the room type comes first, then the room type's
                // agreement price; hand-price flags "1" and "2" override either.
                var uProtocolPrice = UserConnect.SearchUProtocolPrice(new TUProtocolPrice { _archives_no = _roomMaxStateModel._unit_acc_no, _room_type_code = rRoom[0]._room_type_code });
                if (uProtocolPrice.Any())
                {
                    Price = uProtocolPrice[0]._price;
                    if (_roomMaxStateModel._is_handprice == "2" || _roomMaxStateModel._is_handprice == "1")
                    {
                        Price = _roomMaxStateModel._price;
                    }
                    else GetEventList((decimal)Price);
                }
                else
                {
                    var rRoomType = RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = rRoom[0]._room_type_code });
                    if (rRoomType.Any())
                    {
                        Price = rRoomType[0]._agreement_price;
                        if (_roomMaxStateModel._is_handprice == "2" || _roomMaxStateModel._is_handprice == "1")
                        {
                            Price = _roomMaxStateModel._price;
                        }
                        else GetEventList((decimal)Price);
                    }
                }
                // Checkout is the standard's leave time, or noon, on the outTime date, with no
                // early-arrival adjustment. An empty standard list leaves _checkOutTime unchanged.
                var searchHStandard = HotelConnect.SearchHStandard(new THStandard { _standard_code = typeCode });
                CheckInStandardObc.Clear();
                foreach (var standard in searchHStandard)
                {
                    var checkStandard = new CheckInStandard
                    {
                        StandardCode = standard._standard_code,
                        StandardName = standard._standard_name,
                        OutTime = standard._out_time
                    };
                    CheckInStandardObc.Add(checkStandard);
                }
                if (CheckInStandardObc.Count >= 1)
                {
                    SelectCheckInStandard = (CheckInStandardObc[0]);
                    var outTime = _roomMaxStateModel._check_in_time.GetValueOrDefault().AddDays(_roomMaxStateModel._days).ToShortDateString();
                    var getOutTime = CheckInStandardObc[0].OutTime;
                    if (getOutTime != null)
                    {
                        var outTimeD = getOutTime.Value.ToString("HH:mm");
                        _checkOutTime = DateTime.Parse(outTime + " " + outTimeD);
                    }
                    else
                    {
                        _checkOutTime = DateTime.Parse(outTime + " 12:00");
                    }
                }
            }

        }

        /// <summary>
        /// This loads standards for stays with a medi code. The medi record names the standard. The
        /// rake-back room price for the room type, or else the room type's mediation price, gives
        /// Price, with the same hand-price override. Unlike the unit loader, the list is rebuilt
        /// even when the room record is missing.
        /// </summary>
        private void GetMediStandard()
        {
            string typeCode = string.Empty;
            var uMedis = UserConnect.SearchUMedi(new TUMedi { _medi_code = _roomMaxStateModel._medi_code });
            if (!uMedis.Any())
            {
                GetGuestStandard();
                return;
            }
            typeCode = uMedis[0]._standard;
            var rRoom = RoomConnect.SearchRRoom(new TRRoom { _room_code = _roomMaxStateModel._room_code });
            if (rRoom.Any())
            {
                var medRakeBacks = UserConnect.SearchUMedRakeBack(new TUMedRakeBack { _medi_code = _roomMaxStateModel._medi_code, _room_type_code = rRoom[0]._room_type_code });
                if (medRakeBacks.Any())
                {
                    Price = medRakeBacks[0]._room_price;
                    if (_roomMaxStateModel._is_handprice == "2" || _roomMaxStateModel._is_handprice == "1")
                    {
                        Price = _roomMaxStateModel._price;
                    }
                    else GetEventList((decimal)Price);
                }
                else
                {
                    var rRoomType = RoomConnect.SearchRRoomType(new TRRoomType { _room_type_code = rRoom[0]._room_type_code });
                    if (rRoomType.Any())
                    {
                        Price = rRoomType[0]._mediation_price;
                        if (_roomMaxStateModel._is_handprice == "2" || _roomMaxStateModel._is_handprice == "1")
                        {
                            Price = _roomMaxStateModel._price;
                        }
                        else GetEventList((decimal)Price);
                    }
                }
            }
            var searchHStandard = HotelConnect.SearchHStandard(new THStandard { _standard_code = typeCode });
            CheckInStandardObc.Clear();
            foreach (var standard in searchHStandard)
            {
                var checkStandard = new CheckInStandard
                {
                    StandardCode = standard._standard_code,
                    StandardName = standard._standard_name,
                    OutTime = standard._out_time
                };
                CheckInStandardObc.Add(checkStandard);
            }
            if (CheckInStandardObc.Count >= 1)
            {
                SelectCheckInStandard = (CheckInStandardObc[0]);
                var outTime = _roomMaxStateModel._check_in_time.GetValueOrDefault().AddDays(_roomMaxStateModel._days).ToShortDateString();
                var getOutTime = CheckInStandardObc[0].OutTime;
                if (getOutTime != null)
                {
                    var outTimeD = getOutTime.Value.ToString("HH:mm");
                    _checkOutTime = DateTime.Parse(outTime + " " + outTimeD);
                }
                else
                {
                    _checkOutTime = DateTime.Parse(outTime + " 12:00");
                }
            }
        }
        /// <summary>
        /// Null means the hourly or special lookup found no rate; Save submits whatever value is
        /// held here.
        /// </summary>
        private decimal? _price;
        /// <summary>
        /// 房价
        /// </summary>
        public decimal? Price { get { return _price; } set { _price = value; RaisePropertyChanged("Price"); } }
        /// <summary>
        /// Starts true, so before Init the view model reports free mode without having loaded
        /// anything.
        /// </summary>
        private bool _freeStandard = true;
        public bool FreeStandard
        {
            get { return _freeStandard; }
            set
            {
                _freeStandard = value; RaisePropertyChanged("FreeStandard");
                // The other flags are cleared through their backing fields so that their setters'
                // loading logic does not run. The current selection's name is then overwritten
                // with the stay's existing standard name before a loader replaces the list.
                if (FreeStandard)
                {
                    _preferentialStandard = false;
                    _hourStandard = false;
                    _normalStandard = false;
                    SelectCheckInStandard.StandardName = _roomMaxStateModel._standard_name;
                    // Loader priority is member account, then medi code, then unit account, then
                    // walk-in. Selecting inside a loader sets Price to 0 in this mode, but the
                    // loaders' rate lookups run afterwards.
                    if (!string.IsNullOrEmpty(_roomMaxStateModel._member_acc_no))
                    {
                        GetMemberStandard();
                    }
                    else if (!string.IsNullOrEmpty(_roomMaxStateModel._medi_code))
                    {
                        GetMediStandard();
                    }
                    else if (!string.IsNullOrEmpty(_roomMaxStateModel._unit_acc_no))
                    {
                        GetUnitStandard();
                    }
                    else
                    {
                        GetGuestStandard();
                    }
                    // Price and EventTitle are reset after the loaders because their rate lookups
                    // and GetEventList can set both.
                    Price = 0;
                    EventTitle = null;
                }
            }
        }
        #region 右侧

        private String _headerText;
        /// <summary>
        /// Group box
        /// </summary>
        public String HeaderText { get { return _headerText; } set { _headerText = value; RaisePropertyChanged("HeaderText"); } }

        /// <summary>
        /// Set by GetEventList when an event matches; the hourly, preferential and free setters
        /// clear it.
        /// </summary>
        private string eventTitle;

        public string EventTitle
        {
            get { return eventTitle; }
            set { eventTitle = value; RaisePropertyChanged("EventTitle"); }
        }

        private ObservableCollection<CheckInStandard> _checkInStandardObc;

        public ObservableCollection<CheckInStandard> CheckInStandardObc
        {
            // Lazy creation lets the loaders call Clear and Add without a null check.
            get { return _checkInStandardObc ?? (_checkInStandardObc = new ObservableCollection<CheckInStandard>()); }
            set { _checkInStandardObc = value; RaisePropertyChanged("CheckInStandardObc"); }
        }

        private CheckInStandard _selectCheckInStandard;
        /// <summary>
        /// 当前选中的入住标准
        /// </summary>
        public CheckInStandard SelectCheckInStandard
        {
            // An empty placeholder is created when nothing is selected, so callers such as Save
            // and the free-mode setter never get null.
            get { return _selectCheckInStandard ?? (_selectCheckInStandard = new CheckInStandard()); }
            set { _selectCheckInStandard = value; RaisePropertyChanged("SelectCheckInStandard");
            // Normal mode does nothing on selection; the customer loaders compute checkout and
            // price themselves.
            if (NormalStandard)
            {
            }
            else if (HourStandard)
            {
                // Checkout is check-in plus TimeLength hours, or 3 hours when the length is
                // missing or not positive. Example: check-in at 14:00 with length 4 gives 18:00,
                // and with no length gives 17:00. This needs a check-in time.
                if (SelectCheckInStandard.TimeLength > 0 && SelectCheckInStandard.TimeLength != null)
                {
                    _checkOutTime = _roomMaxStateModel._check_in_time.Value.AddHours(Convert.ToDouble(SelectCheckInStandard.TimeLength));
                }
                else
                {
                    _checkOutTime = _roomMaxStateModel._check_in_time.Value.AddHours(3);
                }
                GetHourPrice();
            }
            else if (FreeStandard)
            {
                Price = 0;
            }
            else
            {
                // Preferential mode compares the current time from HotelConnect.GetDateTime with
                // the leave time. Convert.ToDateTime places the time-only string on the local
                // current date, so a time already passed moves checkout to tomorrow. Example: with
                // a leave time of 12:00, a current time of 14:30 gives tomorrow 12:00 and 09:00
                // gives today 12:00.
                DateTime? outTime = SelectCheckInStandard.OutTime;  //当前入住标准的离店时间,HH:MM:SS
                DateTime currTime = HotelConnect.GetDateTime(); //当前时间 yyyy-MM-dd HH:mm:ss
                String currOutTime = String.Empty;  //今天明天离店时间
                String checkOutDate = String.Empty; //今天明天日期
                if (outTime != null)
                {
                    currOutTime = outTime.Value.ToShortTimeString();
                    if (DateTime.Compare(currTime, Convert.ToDateTime(currOutTime)) == 1)
                    {
                        checkOutDate = currTime.AddDays(1).ToShortDateString();
                    }
                    else
                    {
                        checkOutDate = currTime.ToShortDateString();
                    }
                }
                if (outTime != null)
                {
                    var outTimeD = outTime.Value.ToString("HH:mm");
                    _checkOutTime = DateTime.Parse(checkOutDate + " " + outTimeD);
                }
                else
                {
                    // With no leave time, checkOutDate stays empty, so only " 12:00" is parsed,
                    // which DateTime.Parse places at noon on the current date.
                    _checkOutTime = DateTime.Parse(checkOutDate + " 12:00");
                }
                GetSpecialPrice();
            }
            }
        }
        private bool _normalStandard;
        /// <summary>
        /// 是否是正常入住标准默认是true
        /// </summary>
        public bool NormalStandard
        {
            get { return _normalStandard; }
            set
            {
                _normalStandard = value;
                RaisePropertyChanged("NormalStandard");
                if (NormalStandard)
                {
                    _freeStandard = false;
                    _preferentialStandard = false;
                    _hourStandard = false;
                    // targetType and targetCode are assigned only in this setter, and GetEventList
                    // matches event targets against them. The walk-in branch sets type 8 and
                    // leaves targetCode as it was, initially "targetCode".
                    if (!string.IsNullOrEmpty(_roomMaxStateModel._member_acc_no))
                    {
                        targetType = 4;
                        targetCode = _roomMaxStateModel._member_acc_no;
                        GetMemberStandard();
                    }
                    else if (!string.IsNullOrEmpty(_roomMaxStateModel._medi_code))
                    {
                        targetType = 6;
                        targetCode = _roomMaxStateModel._medi_code;
                        GetMediStandard();
                    }
                    else if (!string.IsNullOrEmpty(_roomMaxStateModel._unit_acc_no))
                    {
                        targetType = 5;
                        targetCode = _roomMaxStateModel._unit_acc_no;
                        GetUnitStandard();
                    }
                    else
                    {
                        targetType = 8;
                        GetGuestStandard();
                    }
                }
            }
        }
        private bool _hourStandard = false;
        /// <summary>
        /// 是否是钟点房入住标准
        /// </summary>
        public bool HourStandard
        {
            get { return _hourStandard; }
            set
            {
                _hourStandard = value; RaisePropertyChanged("HourStandard");
                // The flags are cleared before the first item is selected, so the selection setter
                // takes its hourly branch. That assignment already computes checkout and calls
                // GetHourPrice, and the block below runs both again for the same item.
                if (HourStandard)
                {
                    EventTitle = null;
                    _freeStandard = false;
                    _normalStandard = false;
                    _preferentialStandard = false;
                    CheckInStandardObc.Clear();
                    // Hourly plans are loaded with _limit_logo "1"; each item carries TimeLength
                    // but no OutTime.
                    var rHourRooms = RoomConnect.SearchRHourRoom(new TRHourRoom { _limit_logo = "1" });
                    foreach (var hourRoom in rHourRooms)
                    {
                        var checkIns = new CheckInStandard
                        {
                            StandardCode = hourRoom._z_code,
                            StandardName = hourRoom._z_name,
                            TimeLength = hourRoom._time_length
                        };
                        CheckInStandardObc.Add(checkIns);
                    }
                    if (CheckInStandardObc.Count >= 1)
                    {
                        SelectCheckInStandard = (CheckInStandardObc[0]);
                        if (SelectCheckInStandard.TimeLength > 0 && SelectCheckInStandard.TimeLength != null)
                        {
                            _checkOutTime = _roomMaxStateModel._check_in_time.Value.AddHours(Convert.ToDouble(SelectCheckInStandard.TimeLength));
                        }
                        else
                        {
                            _checkOutTime = _roomMaxStateModel._check_in_time.Value.AddHours(3);
                        }
                    }
                    // This also runs when no plans were found, in which case it uses whatever
                    // selection was held before.
                    GetHourPrice();
                }
            }
        }
        private bool _preferentialStandard = false;
        /// <summary>
        /// 是否是特惠房入住标准
        /// </summary>
        public bool PreferentialStandard
        {
            get { return _preferentialStandard; }
            set
            {
                _preferentialStandard = value; RaisePropertyChanged("PreferentialStandard");
                // This mirrors the hourly setter but loads special-room plans with _limit_logo
                // "1", which carry OutTime instead of a length.
                if (PreferentialStandard)
                {
                    EventTitle = null;
                    _freeStandard = false;
                    _normalStandard = false;
                    _hourStandard = false;
                    CheckInStandardObc.Clear();
                    var rHourRooms = RoomConnect.SearchRSpecialRoom(new TRSpecialRoom { _limit_logo = "1" });
                    foreach (var hourRoom in rHourRooms)
                    {
                        var checkIns = new CheckInStandard
                        {
                            StandardCode = hourRoom._plan_code,
                            StandardName = hourRoom._planname,
                            OutTime = hourRoom._out_time
                        };
                        CheckInStandardObc.Add(checkIns);
                    }
                    if (CheckInStandardObc.Count >= 1)
                    {
                        SelectCheckInStandard = (CheckInStandardObc[0]);
                        // Checkout is recomputed with the same rule as the preferential branch of
                        // the selection setter.
                        DateTime? outTime = CheckInStandardObc[0].OutTime; //当前入住标准的离店时间
                        DateTime currTime = HotelConnect.GetDateTime(); //当前时间 yyyy-MM-dd HH:mm:ss
                        String currOutTime = String.Empty;  //今天明天离店时间
                        String checkOutDate = String.Empty; //今天明天日期
                        if (outTime != null)
                        {
                            currOutTime = outTime.Value.ToShortTimeString();
                            if (DateTime.Compare(currTime, Convert.ToDateTime(currOutTime)) == 1)
                            {
                                checkOutDate = currTime.AddDays(1).ToShortDateString();
                            }
                            else
                            {
                                checkOutDate = currTime.ToShortDateString();
                            }
                        }
                        if (outTime != null)
                        {
                            var outTimeD = outTime.Value.ToString("HH:mm");
                            _checkOutTime = DateTime.Parse(checkOutDate + " " + outTimeD);
                        }
                        else
                        {
                            _checkOutTime = DateTime.Parse(checkOutDate + " 12:00");
                        }
                    }
                    GetSpecialPrice();
                }

            }
        }
        string targetCode = "targetCode";
        /// <summary>
        /// Assigned only by GetEventList when an event matches, and read by Save in normal mode.
        /// </summary>
        string eventCode = "";
        //获取活动
        private void GetEventList(decimal price)
        {
            // Events are queried with id -4, event type "2" and today's date as both start and
            // end, through the paged search with a null PageUtil.
            DateTime currTime = DateTime.Now.Date;
            var event_Main = new THEventMain();
            event_Main._id = -4;
            event_Main._start_date = currTime;
            event_Main._end_date = currTime;
            event_Main._event_type = "2";
            PageUtil pageUtil = null;
            var event_List = HotelConnect.SearchTHEventMainByRoomPricePage(event_Main, ref pageUtil);

            if (event_List.Count() > 0)
            {
                var getRoomTypeCode = RoomConnect.SearchRRoom(new TRRoom { _room_code = _roomMaxStateModel._room_code });
                if (getRoomTypeCode.Any())
                {
                    /*传入
                    目标：X
                    目标类型：X
                    房型代码：X
                    =================
                    判断1：目标类型对X，对象为会员，协议单位，媒体类型1-8号的与客户目标对不上。对上的话进入判断2.
                    判断2：房型如不是当前房型直接剔除*/
                    var thEventMain_1 = event_List.Where(x => x.htEventTarget.Where(tg => tg._target_type == 7 || (tg._target_type == targetType && tg._target_code == targetCode)).Count() > 0).ToList();

                    if (thEventMain_1.Count() > 0)
                    {
                        //一层遍历,获得符合房型的活动塞进thEventMain_2
                        var thEventMain_2 =
                        thEventMain_1.Where(
                            x => x.thEventRoomPrice.Where(rp => rp._room_type_code == getRoomTypeCode[0]._room_type_code).Count() > 0).ToList();

                        // The first qualifying event in the returned order wins. Its room price
                        // row for this room type turns the base price into Price through
                        // GetEventPrice, and the casts need the pattern and value to be non-null.
                        if (thEventMain_2.Count() > 0)
                        {
                            EventTitle = "活动名称：" + thEventMain_2[0]._event_name;
                            eventCode = thEventMain_2[0]._event_code;
                            var eventPrice =
                                    thEventMain_2[0].thEventRoomPrice.FirstOrDefault(
                                        rp => rp._room_type_code == getRoomTypeCode[0]._room_type_code);
                            if (eventPrice != null)
                            {
                                Price = GetEventPrice((int)eventPrice._event_pattern, price, (decimal)eventPrice._value);
                            }
                            else
                            {
                                EventTitle = "";
                            }
                        }
                    }
                }
            }
        }
        //公式应用
        private decimal GetEventPrice(int patternId, decimal oldprice, decimal zkl)
        {
            decimal price = 0;
            switch (patternId)
            {
                case 1:
                    price = zkl;
                    break;
                case 2:
                    price = oldprice * zkl;
                    break;
                case 3:
                    price = oldprice + zkl;
                    break;
                case 4:
                    price = oldprice - zkl;
                    break;
            }
            return price;
        }
        #endregion
        #region 权限
        /// <summary>
        /// True by default; Init turns it off when the permission check fails.
        /// </summary>
        private bool _display = true;

        public bool Display
        {
            get { return _display; }
            set { _display = value; RaisePropertyChanged("Display"); }
        }
        #endregion

        /// <summary>
        /// Set by the NormalStandard setter to 4 for a member, 6 for a medi code, 5 for a unit and
        /// 8 otherwise, and compared against event target types in GetEventList; it is 0 until that
        /// setter runs.
        /// </summary>
        int targetType;
    }
}
