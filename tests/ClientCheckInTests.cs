extern alias common;
using System;
using System.Collections.Generic;
using System.Linq;
using CheckIn.ViewModel;
using Model.HotelService;
using Model.RoomService;
using Model.ServiceConnect;
using Model.UserService;
using Xunit;
using CommonConstants = global::Common.Constants;
using PageUtil = Model.UserService.PageUtil;
using TUParkingManagement = Model.UserService.TUParkingManagement;
using TUTogether = Model.UserService.TUTogether;
using TWParkingLots = Model.UserService.TWParkingLots;
using THSysConstant = Model.HotelService.THSysConstant;
using TUBreakfastVoucher = Model.HotelService.TUBreakfastVoucher;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The check-in module (CheckIn): each job's server calls as its view model makes them, against a running server.
    /// </summary>
    public class ClientCheckInTests
    {
        /// <summary>
        /// What CheckInNewVM holds and sends. The view model keeps WPF types in its fields and does not load under
        /// Mono, so its steps are made here with the objects it builds: its start (CommonInit), a room row
        /// (InitWithRoom, selectRoom_ReturnSelect, InitWithDestine) and CheckIn(true) — the team and booking parts
        /// (CtorTeamReserveReserveRoomCheckInTypeModel), the rows (CtorCheckInList), DataCheck's server calls and
        /// UserConnect.CheckInNew.
        /// </summary>
        internal sealed class CheckInWindow
        {
            private readonly global::Common.CommBusiness.CommEventMain commEventMain = new global::Common.CommBusiness.CommEventMain();
            private readonly int creditInNetSignFlag;
            private readonly string hotelCode;
            private readonly string lcCheckInTime;
            public readonly List<CTUCheckIn> CheckInList = new List<CTUCheckIn>();
            public TUGuest MainGuest = new TUGuest();
            public int SelectedCheckInIndex;
            public string GroupName;
            public TUMaleModel SelectTuMale;
            public int CheckInType = 1;
            public int DayNum = 1;
            public DateTime? OutTime;
            public string StandardCode, StandardName;
            public string CertType;
            public string GuestSource = CommonConstants.KYSK;
            public string CheckInChannel = CommonConstants.BRSK;
            public string Receptionist;
            public bool IsDestineCheckIn;
            public TUReserve ReserveModel = new TUReserve();
            public List<TUReserveRoom> ReserveRoomListModel = new List<TUReserveRoom>();
            /// <summary>SelectedCustomer: its type ("1" a member), code (the member's account) and member type.</summary>
            public string CustomerType, CustomerCode, MemberType;

            /// <summary>CommonInit for a walk-in guest (no customer chosen): the first standard, one night.</summary>
            public CheckInWindow(string hotelCode)
            {
                this.hotelCode = hotelCode;
                commEventMain.GetInUseEventMain(DateTime.Now);
                lcCheckInTime = HotelConnect.SearchHSysConstant(new THSysConstant { _hotel_code = hotelCode, _code = "C-LCRZ" }).Single()._first_value;
                creditInNetSignFlag = global::Common.CommonFun.GetAuthorizedConfig();
                // CertTypeList[0], the first certificate type of the hotel's list.
                CertType = HotelConnect.SearchHSysConstant(new THSysConstant { _type = CommonConstants.ZJ }).First()._second_value;
                SelectTuMale = global::Common.CommonFun.GetTeamMaleTemplate().FirstOrDefault();
                ResetCheckinStand(null);
            }

            /// <summary>ResetCheckinStand (the first standard, or the booking's) and ResetOuttime.</summary>
            private void ResetCheckinStand(string bookedStandard)
            {
                var standards = HotelConnect.GetThStandard(hotelCode, CheckInType.ToString(), CustomerType ?? "", MemberType ?? CustomerCode ?? "", HotelConnect.GetDateTime());
                var standard = standards.FirstOrDefault(x => x._standard_code == bookedStandard) ?? standards.First();
                StandardCode = standard._standard_code;
                StandardName = standard._standard_name;
                DateTime standardOut = standard._out_time ?? DateTime.Now.AddHours(24);
                if (CheckInType == 3)
                {
                    // A special standard's departure is its time of day, today while still ahead, else tomorrow (noon today without one).
                    standardOut = !standard._out_time.HasValue ? DateTime.Today.AddHours(12)
                        : (DateTime.Now.TimeOfDay < standard._out_time.Value.TimeOfDay ? DateTime.Today : DateTime.Today.AddDays(1)).Add(standard._out_time.Value.TimeOfDay);
                }
                DateTime now = HotelConnect.GetDateTime();
                OutTime = CheckInType == 1 ? standardOut.AddDays(DayNum - 1) : standardOut;
                if (CheckInType == 1 && "1".Equals(standard._out_room_model) && now < DateTime.Parse(now.ToShortDateString() + " " + lcCheckInTime)
                    && standardOut.AddDays(-1).AddDays(DayNum - 1) >= DateTime.Now)
                {
                    OutTime = standardOut.AddDays(-1).AddDays(DayNum - 1);
                }
            }

            /// <summary>
            /// The 开房方式 box (ExecCheckInTypeChang: the kind's standards, the departure and day count, each room's event and
            /// price), then the 标准 box on the given standard (CheckInStandardChange: each room priced by it, ResetOuttime).
            /// </summary>
            public void ChangeKind(int checkInType, string standardCode)
            {
                CheckInType = checkInType;
                DayNum = checkInType == 1 ? DayNum : 1;
                ResetCheckinStand(standardCode);
                Assert.Equal(standardCode, StandardCode);
                CheckInList.ForEach(ResetRoom);
            }

            /// <summary>A new row for a room, with the room's event, price and price plan (ResetRoomEvent, ResetRoomPrice, ResetHousePlan).</summary>
            public CTUCheckIn AddRoom(TRRoom room, string roomTypeName)
            {
                var row = new CTUCheckIn { RoomTypeName = roomTypeName };
                row._trRoomField = room;
                ResetRoom(row);
                CheckInList.Add(row);
                CheckInList[0]._tuGestField = MainGuest;
                return row;
            }

            private void ResetRoom(CTUCheckIn row)
            {
                string roomType = row._trRoomField._room_type_code;
                var events = commEventMain.GetEventMain(roomType, CustomerType == "1" ? "4" : "8", MemberType ?? "targetcode");
                row.EventRoomPriceTypeList.Clear();
                if (events.Count > 0 && CheckInType == 1 && row._tuOrderField._order_type != "8")
                {
                    events.ForEach(main => row.EventRoomPriceTypeList.Add(new EventRoomPriceType(main, roomType)));
                }
                else
                {
                    row.EventRoomPriceTypeList.Add(new EventRoomPriceType { Event_pattern_id = 5, Event_name = "无" });
                }
                row.SelectActivitytype = row.EventRoomPriceTypeList[0];
                var price = commEventMain.GetRoomPrice(roomType, CheckInType, CustomerType, CustomerCode ?? "", StandardCode, row.SelectActivitytype.Event_code, hotelCode);
                if (!IsDestineCheckIn)
                {
                    row._tuOrderField._price = price.RoomPrice;
                }
                row._tuOrderField._breakfast = price.BreakFastNum.ToString();
                row.RoomPricePlan = row._tuOrderField._is_handprice == 1 ? CommonConstants.FJFASGFJ
                    : row.SelectActivitytype.Event_name != "无" ? CommonConstants.FJFAHDFJ : CommonConstants.FJFASK;
            }

            /// <summary>
            /// InitWithDestine: the booking's guest, stay and standard, and a row for each booked room with a room number
            /// not yet checked in, at the booked price (ResetRoomEvent, ResetBreakFastNum, ResetHousePlan).
            /// </summary>
            public void OpenBooking(Model.UserModels.DestineManagementBusModel model)
            {
                IsDestineCheckIn = true;
                ReserveModel = model._Reserve;
                ReserveRoomListModel = model._ReserveRoomList.Select(x => x._ReserveRoom).ToList();
                SelectedCheckInIndex = model._Reserve._isgroup == 0 ? 0 : 1;
                GroupName = model._Reserve._isgroup == 0 ? null : model._Reserve._groupname;
                MainGuest._name = model._Reserve._name;
                MainGuest._mobile = model._Reserve._mobile;
                MainGuest._cert_no = model._Reserve._cred_no;
                Assert.Null(UserConnect.SearchUGuest(new TUGuest { _name = MainGuest._name, _cert_no = MainGuest._cert_no }).FirstOrDefault());
                DayNum = model._Reserve._daynum.Value;
                CheckInChannel = MarkType.柜台.ToString(); // GetCheckInChannel: a booking taken at the counter (source "0")
                CheckInType = int.Parse(model._Reserve._standard_type);
                ResetCheckinStand(model._Reserve._standard);
                foreach (var item in model._ReserveRoomList.Where(x => !string.IsNullOrEmpty(x._RoomNumber) && x._ReserveRoom._state == "0").OrderBy(x => x._RoomNumber))
                {
                    var row = new CTUCheckIn { RoomTypeName = item._RoomTypeTitle, IsAlter = false };
                    row._trRoomField._room_no = item._RoomNumber;
                    row._trRoomField._room_code = item._ReserveRoom._room_code;
                    row._trRoomField._room_type_code = item._ReserveRoom._roomtype_code;
                    row._trRoomField._room_state_code = item.RoomStateCode;
                    row._tuOrderField._remark = item._ReserveRoom._remark;
                    row._tuOrderField._price = item._ReserveRoom._price;
                    row._tuOrderField._activity_code = item._ReserveRoom._activity_code;
                    row._tuOrderField._is_handprice = item._ReserveRoom._is_handprice;
                    row._tuOrderField._order_no = item._ReserveRoom._order_no;
                    CheckInList.Add(row);
                }
                CheckInList[0]._tuGestField = MainGuest;
                CheckInList.ForEach(ResetRoom);
            }

            /// <summary>
            /// SelectCustomer's return with a member (ExecSelectCustomer): the member as the customer, its guest as the main
            /// guest, then the standard, the guest source and each room's event and price anew.
            /// </summary>
            public void ChooseMember(Model.UserService.TUMember member)
            {
                CustomerType = "1";
                CustomerCode = member._acc_no;
                MemberType = member._member_type;
                MainGuest = UserConnect.SearchUGuest(new TUGuest { _archives_no = member._archives_no }).First();
                CheckInList[0]._tuGestField = MainGuest;
                ResetCheckinStand(null);
                GuestSource = CommonConstants.KYHY;
                CheckInList.ForEach(ResetRoom);
            }

            /// <summary>SelectCustomer's return with a company ("2") or an agency ("3"): the standard by its code, the guest source, each room's price.</summary>
            public void ChooseCustomer(string customerType, string code)
            {
                CustomerType = customerType;
                CustomerCode = code;
                ResetCheckinStand(null);
                GuestSource = customerType == "2" ? CommonConstants.KYDW : CommonConstants.KYZJ;
                CheckInList.ForEach(ResetRoom);
            }

            /// <summary>
            /// CheckIn(true) up to the server's answer. DataCheck's room-type or room warning is put to answerPrompt (the
            /// UMessageBox's 是/否); without one no warning is expected, and 否 ends the check-in with nothing sent (null).
            /// </summary>
            public CheckInResponse CheckIn(Func<string, bool> answerPrompt = null)
            {
                TUTeam team = null;
                TUReserve reserve = null;
                TUReserveRoom[] reserveRooms = null;
                var checkintype = CheckIntype.Standard;
                if (SelectedCheckInIndex == 0)
                {
                    checkintype = IsDestineCheckIn ? CheckIntype.Reserve_member : CheckIntype.CtorIn_member;
                }
                else
                {
                    team = new TUTeam
                    {
                        _team_name = GroupName, _channel = CheckInChannel, _male_code = SelectTuMale._code,
                        _name = CheckInList[0]._tuGestField._name, _cred_no = CheckInList[0]._tuGestField._cert_no,
                        _mobile = CheckInList[0]._tuGestField._mobile, _menber_no = string.Empty, _out_time = OutTime,
                        _daynum = DayNum == 0 ? 1 : DayNum, _market_type = GuestSource, _unit_acc_no = string.Empty,
                        _isgroup = 1, _standard_type = CheckInType == 4 ? "1" : CheckInType.ToString(), _standard = StandardCode
                    };
                    checkintype = IsDestineCheckIn ? CheckIntype.ReTeamIn_group : CheckIntype.TeamIn_group;
                }
                if (IsDestineCheckIn)
                {
                    reserve = ReserveModel;
                    reserveRooms = ReserveRoomListModel.ToArray();
                }

                var pinyin = new common::Common.Utils.GetPingyin();
                foreach (var row in CheckInList)
                {
                    if (string.IsNullOrWhiteSpace(row._tuGestField._name) || string.IsNullOrWhiteSpace(row._tuGestField._cert_no))
                    {
                        row._tuGestField = CheckInList[0]._tuGestField.Copy();
                    }
                    if (row._tuGestField._sex == null)
                    {
                        row._tuGestField._sex = 1;
                    }
                    row._tuGestField._cert_type = CertType;
                    row._tuGestField._spell = pinyin.Convert(row._tuGestField._name, false);
                    foreach (var roommate in row._Tutogethers.Where(g => g != null))
                    {
                        roommate._sex = roommate._sex ?? 1;
                        roommate._cert_type = roommate._cert_type ?? CertType;
                        roommate._spell = pinyin.Convert(roommate._name, false);
                    }
                    var order = row._tuOrderField;
                    order._name = row._tuGestField._name;
                    order._cred_type_code = row._tuGestField._cert_type;
                    order._cred_no = row._tuGestField._cert_no;
                    order._spell = row._tuGestField._spell;
                    order._email = row._tuGestField._email;
                    order._room_no = row._trRoomField._room_no;
                    order._room_type_code = row._trRoomField._room_type_code;
                    order._standard_type = (short)CheckInType;
                    order._standard = StandardCode;
                    order._is_handprice = (short)(row.RoomPricePlan == CommonConstants.FJFASGFJ ? 1 : row.RoomPricePlan == CommonConstants.FJFAHDFJ ? 2 : 0);
                    if (row.RoomPricePlan == CommonConstants.FJFAHDFJ)
                    {
                        order._activity_code = row.SelectActivitytype.Event_code;
                    }
                    order._market_type = GuestSource;
                    if (CommonConstants.KYHY.Equals(GuestSource))
                    {
                        order._member_acc_no = CustomerCode;
                    }
                    else if (CommonConstants.KYDW.Equals(GuestSource))
                    {
                        order._unit_acc_no = CustomerCode;
                    }
                    else if (CommonConstants.KYZJ.Equals(GuestSource))
                    {
                        order._medi_code = CustomerCode;
                    }
                    order._channel = CheckInChannel;
                    order._receptionist = Receptionist;
                    order._due_check_out_time = OutTime;
                    order._days = DayNum == 0 ? 1 : DayNum;
                    order._call_level = 0;
                    order._account_to = 1;
                    order._free_talk = 1;
                    if (string.IsNullOrWhiteSpace(order._order_source))
                    {
                        order._order_source = "0";
                    }
                }
                var checkInList = CheckInList.Select(x => new TUCheckIn { _tuOrderField = x._tuOrderField, _tuGestField = x._tuGestField, _Tutogethers = x._Tutogethers, _trRoomField = x._trRoomField }).ToArray();

                // DataCheck's server calls: the one-certificate-one-room setting, then the rooms' count by type (no warning for free rooms).
                global::Common.Control.HousekeepSetControl.SameRoomControl();
                var verify = UserConnect.RoomTypeNum(checkInList.Select(x => new CheckInRoomPara
                {
                    _checkin_type = 1, _day = DayNum, _room_type_code = x._trRoomField._room_type_code, _room_code = x._trRoomField._room_code, _room_no = x._trRoomField._room_no,
                    _start_time = DateTime.Now.Date, _end_time = OutTime.Value, _destine_source = IsDestineCheckIn, _destine_day = IsDestineCheckIn ? ReserveModel._daynum : 0
                }).ToArray());
                string prompt = !string.IsNullOrWhiteSpace(verify.roomTypeTip) ? verify.roomTypeTip : verify.roomTip;
                if (!string.IsNullOrWhiteSpace(prompt))
                {
                    Assert.True(answerPrompt != null, prompt);
                    if (!answerPrompt(prompt))
                    {
                        return null;
                    }
                }
                // CreditInVerification is offered for one walk-in room only where the hotel has signed the credit stay.
                Assert.NotEqual(1, creditInNetSignFlag);

                return UserConnect.CheckInNew(checkintype, reserve, team, reserveRooms, checkInList, new TUBreakfastVoucher { _type = 1, _price = 0 });
            }
        }

        /// <summary>Vacant rooms of a new room type, open for sale (AddRoomTypeViewModel, then each room).</summary>
        internal static TRRoom[] VacantRooms(int count)
        {
            var type = ClientRoomManagerTests.NewRoomType(Unique("房型"));
            type._room_type_code = Model.WareHouseConnect.GetSerialNo("RFX");
            Assert.Equal(CommonConstants.SUCCESS, RoomConnect.UpdateorAddRRoomType(type));
            // Room numbers from the room type's serial code: tests running side by side never share one.
            string prefix = "R" + type._room_type_code.Substring(3) + "-";
            for (int i = 1; i <= count; i++)
            {
                RoomConnect.UpdateorAddRRoom(ClientRoomManagerTests.NewRoom(prefix + i, type._room_type_code));
            }
            return RoomConnect.SearchRRoom(new TRRoom { _room_type_code = type._room_type_code }).OrderBy(r => r._room_no).ToArray();
        }

        /// <summary>What the room map shows of a room and the order inquiry lists under a relation (OrderInquiryVm.QueryInfo, linked orders).</summary>
        private static IEnumerable<Model.UserModels.OrderQueryModel> AssertCheckedIn(CheckInResponse response, params TRRoom[] rooms)
        {
            Assert.True(response.IsSuccess, response.Result);
            foreach (var room in rooms)
            {
                Assert.Equal(CommonConstants.OC, RoomConnect.SearchRRoom(new TRRoom { _room_code = room._room_code }).Single()._room_state_code);
            }
            var orders = UserConnect.QueryAllTUOrderRelaPage(new TUOrderRela { _rela_code = response.RelaCode }).List.Where(o => response.OrderNoList.Contains(o._order_no)).ToList();
            Assert.Equal(rooms.Length, response.OrderNoList.Count);
            Assert.Equal(response.OrderNoList.OrderBy(o => o), orders.Select(o => o._order_no).OrderBy(o => o));
            return orders;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void WalkInGuestAndRoommateAreCheckedIn()
        {
            var user = SignIn();
            var room = VacantRooms(1)[0];

            // RoomStateView opens CheckInNew on a vacant room of the room map (InitWithRoom); the guest is typed in.
            var window = new CheckInWindow(user._hotel_code);
            var row = window.AddRoom(new TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
            window.MainGuest._name = Unique("散客");
            window.MainGuest._cert_no = Unique("110");

            // AddTogetherCommand: the roommate entered in TogetherNew, handed back as ten places.
            var together = new TogetherNewViewModel(row._Tutogethers);
            together.TogetherObc[0].TuGuest._name = Unique("同住");
            together.TogetherObc[0].TuGuest._cert_no = Unique("120");
            together.TogetherObc.Where(t => t.CertModel != null).ToList().ForEach(t => t.TuGuest._cert_type = t.CertModel.CertType);
            var roommates = new TUGuest[10];
            for (int i = 0; i < together.TogetherObc.Count; i++)
            {
                roommates[i] = together.TogetherObc[i].TuGuest;
            }
            row._Tutogethers = roommates;

            var response = window.CheckIn();

            AssertCheckedIn(response, room);
            // TogetherViewModel lists the roommate under the order.
            Assert.Contains(UserConnect.SearchUTogether(new TUTogether { _checkinno = response.OrderNoList.Single() }), t => t._name == roommates[0]._name);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TeamOfTwoRoomsIsCheckedIn()
        {
            var user = SignIn();
            var rooms = VacantRooms(2);

            // CheckInNew from the menu, the team tab; both rooms ticked in SelectRoom (ExecSelectRoom, selectRoom_ReturnSelect).
            var window = new CheckInWindow(user._hotel_code) { SelectedCheckInIndex = 1, GroupName = Unique("团队") };
            var select = new SelectRoomViewModel(new SelectRoomPar { SelectBoxType = true, SelectRoomType = "2", BookTime = DateTime.Now, Days = window.DayNum, StandardType = window.CheckInType });
            select.SelectedRoomType = select.RoomTypeList.Single(t => t._room_type_code == rooms[0]._room_type_code);
            select.ShowRoomObc.SelectMany(g => g.RoomList).ToList().ForEach(r => r.IsCheck = true);
            Assert.True(select.Confirm());
            foreach (var chosen in select.SelectRoomClientObc.OrderBy(r => r.Room._room_no))
            {
                window.AddRoom(global::Common.Utils.EquivelantStructureConversion<TRRoom, TRRoom>.Convert(chosen.Room), chosen.RoomType);
            }
            window.MainGuest._name = Unique("领队");
            window.MainGuest._cert_no = Unique("130");

            var response = window.CheckIn();

            // Both orders are marked as one team (group mark "2").
            Assert.All(AssertCheckedIn(response, rooms), o => Assert.Equal("2", o._group_mark));
            // PayDeposit finds the team by the relation code for the team's deposit.
            Assert.Equal(window.GroupName, UserConnect.SearchUTeam(new TUTeam { _rela_code = response.RelaCode }).Single()._team_name);

            // The deposit it then proposes (GetRoomDeposit: the rooms' types, the first order's days, kind, source, customer, standard):
            // a walk-in's is the room type's advance fee (its walk-in price 280 rounded up: 300) a room and night.
            var types = window.CheckInList.Select(r => r._trRoomField._room_type_code).ToArray();
            Assert.Equal(600m, HotelConnect.GetRoomDeposit(types, (int)window.CheckInList[0]._tuOrderField._days, window.CheckInType, window.GuestSource, window.CustomerCode, window.StandardCode, user._hotel_code));
            // For a company with its own price on the type (first deposit 100), two nights: that price's.
            var company = ClientCustomerManagementTests.NewCompany(user, types[0]);
            Assert.Equal(400m, HotelConnect.GetRoomDeposit(types, 2, window.CheckInType, CommonConstants.KYDW, company._archives_no, window.StandardCode, user._hotel_code));
        }

        /// <summary>
        /// DestineBussinessViewModel.SaveReservation: a walk-in booking for one night, arriving shortly but today, by its keep time (or
        /// at the arrival given), its room chosen (SaveDestine: one row per room, the standard in _unit_acc_no).
        /// </summary>
        private static TUReserve BookRoom(Model.HotelService.THUser user, TRRoom room, DateTime? arrival = null)
        {
            return BookRooms(user, new[] { room }, arrival);
        }

        private static TUReserve BookRooms(Model.HotelService.THUser user, TRRoom[] rooms, DateTime? arrival = null)
        {
            var now = HotelConnect.GetDateTime();
            var standard = HotelConnect.GetThStandard(user._hotel_code, "1", "", "", now).First();
            var booking = new TUReserve
            {
                _order_no = Model.WareHouseConnect.GetSerialNo("YD"), _name = Unique("预订"), _mobile = "13800000000",
                _in_time = arrival ?? new DateTime(Math.Min(now.AddMinutes(5).Ticks, now.Date.AddHours(23).AddMinutes(59).Ticks)), _out_time = arrival.HasValue ? arrival.Value.Date.AddDays(1).AddHours(12) : standard._out_time, _keep_time = now.Date.AddHours(23).AddMinutes(59), _daynum = 1,
                _state = "0", _standard_type = "1", _menber_no = "", _unit_acc_no = "", _medi_code = "", _market_type = CommonConstants.SK,
                _channel = "本地预订", _order_source = "0", _isgroup = 0, _standard = standard._standard_code, _hotelcode = user._hotel_code
            };
            var bookedRooms = rooms.Select(room => new TUReserveRoom
            {
                _unit_acc_no = standard._standard_code, _price = 280m, _roomtype_code = room._room_type_code, _is_handprice = 0,
                _room_code = room._room_code, _amount = 1, _state = "0", _main_order_no = booking._order_no, _hotelcode = user._hotel_code
            }).ToArray();
            Assert.Equal(CommonConstants.SUCCESS, UserConnect.UpdateorAddUReserve_new(booking, bookedRooms, new TUReserveRoom[0]));
            return booking;
        }

        /// <summary>SelectRoomViewModel for tonight (CheckInNewVM.ExecSelectRoom): a room booked only from tomorrow is offered, one booked for tonight is not.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RoomPickForTonightLeavesOutOnlyTheRoomBookedForTonight()
        {
            var user = SignIn();
            var rooms = VacantRooms(2);
            BookRoom(user, rooms[0]);
            BookRoom(user, rooms[1], HotelConnect.GetDateTime().Date.AddDays(1).AddHours(14));

            var select = new SelectRoomViewModel(new SelectRoomPar { SelectBoxType = true, SelectRoomType = "2", BookTime = DateTime.Now, Days = 1, StandardType = 1 });
            select.SelectedRoomType = select.RoomTypeList.Single(t => t._room_type_code == rooms[0]._room_type_code);
            Assert.Equal(new[] { rooms[1]._room_no }, select.ShowRoomObc.SelectMany(g => g.RoomList).Select(r => r.Room._room_no));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BookedRoomIsCheckedInFromTheBookingBoard()
        {
            var user = SignIn();
            var room = VacantRooms(1)[0];
            var booking = BookRoom(user, room);

            // DestineManagementViewModel.Refresh: the booking's row on the board with its booked rooms, 入住 enabled; it opens CheckInNew on the row.
            var row = BoardRow(booking._order_no);
            Assert.True(row._Reserve._isenable);
            var window = new CheckInWindow(user._hotel_code);
            window.OpenBooking(row);
            window.MainGuest._cert_no = Unique("140");

            var response = window.CheckIn();

            AssertCheckedIn(response, room);
            // The booking's orders are linked under the booking's number, and its room counts as checked in on the board.
            Assert.Equal(booking._order_no, response.RelaCode);
            Assert.All(UserConnect.SelectDestineRoom(new TUReserve { _order_no = booking._order_no }), r => Assert.Equal("2", r._ReserveRoom._state));
            Assert.False(BoardRow(booking._order_no)._Reserve._isenable);
        }

        /// <summary>
        /// A booking of two rooms with a WeChat deposit of 300, 100 of it refunded, checked in from the booking board: the 200
        /// left moves to the stay's deposit once, not again for the second room.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PartlyRefundedWeChatDepositOfATwoRoomBookingMovesOnce()
        {
            var user = SignIn();
            var rooms = VacantRooms(2);
            var booking = BookRooms(user, rooms);
            var paid = new MELREVIO.Server.Models.Hotel.THAccounts { HotelCode = user._hotel_code, No = booking._order_no, BusinessType = "YW-JS-DJ-WXinPay", Money = 300m, PaymentMethod = "ZFFS-WXinPay", Num = 1 };
            MELREVIO.Server.DataAccess.DataMapper.Insert(paid);
            long? paidId = MELREVIO.Server.DataAccess.DataMapper.Search(new MELREVIO.Server.Models.Hotel.THAccounts { No = booking._order_no, BusinessType = "YW-JS-DJ-WXinPay" }).Single().Id;
            MELREVIO.Server.DataAccess.DataMapper.Insert(new MELREVIO.Server.Models.Hotel.THAccounts { HotelCode = user._hotel_code, No = booking._order_no, BusinessType = "YW-JS-TK-WeChatPay", Money = 100m, RichId = paidId, Num = 1 });

            var window = new CheckInWindow(user._hotel_code);
            window.OpenBooking(BoardRow(booking._order_no));
            window.MainGuest._cert_no = Unique("140");
            var response = window.CheckIn();

            AssertCheckedIn(response, rooms);
            var moved = response.OrderNoList.SelectMany(no => HotelConnect.SearchHAccounts(new THAccounts { _no = no, _business_type = "YW-JS-YJ-WXinPay" }));
            Assert.Equal(200m, moved.Sum(a => a._money));
        }

        /// <summary>DestineManagementViewModel.Refresh: the booking's row on the board's first page.</summary>
        private static Model.UserModels.DestineManagementBusModel BoardRow(string orderNo)
        {
            var board = new DestineManagement.ViewModel.DestineManagementViewModel(null, null);
            board.Refresh(1, 100);
            return board._ReserveBusList.Single(b => b._Reserve._order_no == orderNo);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void WalkInIntoARoomBookedByAnotherGuestIsWarnedOfTheBooking()
        {
            var user = SignIn();
            // Two rooms of a type, one booked tonight by another guest: the type still has a room free, so only the room's booking is told.
            var room = VacantRooms(2)[0];
            var booking = BookRoom(user, room);

            // A walk-in into the booked room from the room map, for tonight.
            var window = new CheckInWindow(user._hotel_code);
            window.AddRoom(new TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
            window.MainGuest._name = Unique("散客");
            window.MainGuest._cert_no = Unique("110");

            // DataCheck puts RoomCheck's room warning to the operator; 否 sends nothing.
            string warning = null;
            Assert.Null(window.CheckIn(prompt => { warning = prompt; return false; }));
            Assert.Equal(room._room_no + "在" + DateTime.Today.ToString("MM/dd") + "已被" + booking._name + "预订;\n是否继续入住?", warning);
            Assert.Equal(CommonConstants.VC, RoomConnect.SearchRRoom(new TRRoom { _room_code = room._room_code }).Single()._room_state_code);

            // 是 checks the guest in all the same.
            AssertCheckedIn(window.CheckIn(prompt => prompt == warning), room);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void HourlyAndSpecialStandardsAreOfferedAndCheckedIn()
        {
            var user = SignIn();
            var rooms = VacantRooms(3);
            string roomType = rooms[0]._room_type_code;

            // AddHourVm.Save and HourSettingVm.Save: a three-hour standard priced for the room type.
            string hourCode = Model.WareHouseConnect.GetSerialNo(CommonConstants.HZDF);
            Assert.NotEqual(CommonConstants.ERROR0, RoomConnect.SaveRHourRoom(new Model.RoomService.TRHourRoom
            {
                _z_code = hourCode, _z_name = Unique("钟点"), _time_length = 3, _half_price_time = 15, _full_price_time = 60, _is_top_flag = 0, _limit_logo = "0", _hotel_code = user._hotel_code
            }));
            Assert.NotEqual(CommonConstants.ERROR0, RoomConnect.SaveRHourRoomPrice(new System.Collections.ObjectModel.ObservableCollection<Model.RoomService.RoomPriceModel>
            {
                new Model.RoomService.RoomPriceModel { Code = hourCode, RoomTypeCode = roomType, FullPrice = 88, StartPrice = 44 }
            }));
            // AddSpecialVm.Save and SpecialSettingVm.Save: a special standard leaving at noon, priced for the room type.
            string specialCode = Model.WareHouseConnect.GetSerialNo(CommonConstants.HTSF);
            Assert.NotEqual(CommonConstants.ERROR0, RoomConnect.SaveRSpecialRoom(new Model.RoomService.TRSpecialRoom
            {
                _plan_code = specialCode, _planname = Unique("特殊"), _charge_way = "2", _half_price_time = 15, _full_price_time = 60, _is_top_flag = 0, _limit_logo = "0",
                _out_time = DateTime.Today.AddHours(12), _hotel_code = user._hotel_code
            }));
            Assert.NotEqual(CommonConstants.ERROR0, RoomConnect.SaveRSpecialRoomPrice(new System.Collections.ObjectModel.ObservableCollection<Model.RoomService.RoomPriceModel>
            {
                new Model.RoomService.RoomPriceModel { Code = specialCode, RoomTypeCode = roomType, FullPrice = 128, StartPrice = 64 }
            }));

            // A walk-in in each room, the check-in kind (钟点房 2, 特殊房价 3, 全天房 1) offering that kind's standards.
            var kinds = new[] { Tuple.Create(2, hourCode, rooms[0]), Tuple.Create(3, specialCode, rooms[1]), Tuple.Create(1, new CheckInWindow(user._hotel_code).StandardCode, rooms[2]) };
            foreach (var kind in kinds)
            {
                var window = new CheckInWindow(user._hotel_code);
                window.AddRoom(new TRRoom { _room_code = kind.Item3._room_code, _room_no = kind.Item3._room_no, _room_type_code = roomType }, "房型");
                window.MainGuest._name = Unique("散客");
                window.MainGuest._cert_no = Unique("150");
                window.ChangeKind(kind.Item1, kind.Item2);

                var response = window.CheckIn();

                AssertCheckedIn(response, kind.Item3);
                var order = UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = response.OrderNoList.Single() }).Single();
                Assert.Equal(kind.Item1, (int)order._standard_type);
                Assert.Equal(kind.Item2, order._standard);
                // AlterOrderPropertyVm's save, for the room's change record: the old plan's name by the order's standard code.
                Assert.Equal(window.StandardName, HotelConnect.SelectNameByCode(new THStandard { _standard_code = order._standard }).First()["standard_name"]);
            }
            // The room-status board (RoomStateViewModel, RoomStateFWViewModel) counts a room under, and its 标准 filter keeps it for,
            // 钟点房, 特殊房 and 全天房 by the tile's standard type "钟点房", "特殊入住" and "正常入住".
            var board = ClientRoomStateBoardTests.Board();
            Assert.Equal(new[] { "钟点房", "特殊入住", "正常入住" }, kinds.Select(k => Convert.ToString(board.Single(r => Convert.ToString(r["room_code"]) == k.Item3._room_code)["standard_type"])));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CheckInWithoutAGuestNameIsRefused()
        {
            var user = SignIn();
            var room = VacantRooms(1)[0];
            var window = new CheckInWindow(user._hotel_code);
            window.AddRoom(new TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
            window.MainGuest._cert_no = Unique("110");

            // CheckInNewVM.DataCheck refuses a main guest without a name before anything is sent ("主客姓名或证件号不能为空"),
            // but the view model does not load under Mono; the same rule holds in the server's first check (BatchVerifyData).
            var response = window.CheckIn();

            Assert.False(response.IsSuccess);
            Assert.Equal(CommonConstants.GUESTNAMENOTNULL, response.Result);
            Assert.Equal(CommonConstants.VC, RoomConnect.SearchRRoom(new TRRoom { _room_code = room._room_code }).Single()._room_state_code);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CheckInOffersTheHotelsWalkInStandards()
        {
            var user = SignIn();

            // CheckInNewVM.ResetCheckinStand: full-day stay, walk-in guest, at the server's time.
            var standards = HotelConnect.GetThStandard(user._hotel_code, "1", "", "", HotelConnect.GetDateTime());

            Assert.NotEmpty(standards);
            Assert.All(standards, s => Assert.False(string.IsNullOrEmpty(s._standard_code)));
        }

        /// <summary>
        /// 散客入住's 客源, 性别, 民族 and 销售员 boxes (CheckInNew.xaml) each show a member of their items' type, and the items
        /// CheckInNewVM gives them (its own lists; CommonInit's nations and the hotel's salesmen) show their text by it.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void WalkInDropDownsShowTheirItemsText()
        {
            global::Common.User.SetUser(global::Common.User.ConverthUser(SignIn()));
            var vm = (CheckInNewVM)System.Runtime.Serialization.FormatterServices.GetUninitializedObject(typeof(CheckInNewVM));
            var boxes = new Dictionary<string, System.Collections.IEnumerable>
            {
                { "CustomerType", vm.CustomerType }, { "SexList", vm.SexList }, { "NationList", global::Common.CommonFun.InitNation() },
                { "ReUserList", global::Common.CommonFun.GetAllUserByHotel().Where(u => u._salesman == 1) }
            };
            var dir = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir.FullName, "Client", "CheckIn"))) dir = dir.Parent;
            string xaml = System.IO.File.ReadAllText(System.IO.Path.Combine(dir.FullName, "Client", "CheckIn", "ChildWindow", "CheckInNew.xaml"));
            foreach (var box in boxes)
            {
                string member = System.Text.RegularExpressions.Regex.Match(xaml, "\\{Binding " + box.Key + "\\}\" DisplayMemberPath=\"(\\w+)\"").Groups[1].Value;
                var shown = typeof(CheckInNewVM).GetProperty(box.Key).PropertyType.GetGenericArguments()[0].GetProperty(member);
                Assert.True(shown != null, box.Key + " shows " + member);
                Assert.NotEmpty(box.Value.Cast<object>());
                Assert.All(box.Value.Cast<object>(), item => Assert.False(string.IsNullOrEmpty(Convert.ToString(shown.GetValue(item)))));
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RoommatesOfAnOccupiedRoomAreSavedAndDeleted()
        {
            SignIn();
            var orderNo = Unique("T");

            // TogetherViewModel.Save (not at check-in): each roommate with the order and room.
            Assert.True(UserConnect.UpdateAndSaveUTogether(new[]
            {
                new TUTogether { _name = "张三", _idnumber = "110101199001011234", _cred_type_code = "0", _checkinno = orderNo, _roomCode = "R1" }
            }));
            var saved = UserConnect.SearchUTogether(new TUTogether { _checkinno = orderNo });
            var roommate = Assert.Single(saved);
            Assert.True(roommate._id.HasValue);

            // DeltTogether deletes a saved roommate (one with an id).
            Assert.True(UserConnect.DeleteUTogether(roommate));
            Assert.Empty(UserConnect.SearchUTogether(new TUTogether { _checkinno = orderNo }));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CashDepositIsBookedOnTheOrder()
        {
            var user = SignIn();
            var orderNo = Stays.CheckIn(user, 1)[0]._order_no;

            // PayDepositCheckinVm.Save, cash: shift, serial, the account line, then the line is read back for the slip.
            var account = new THAccounts
            {
                _no = orderNo,
                _money = 300m,
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _serial_no = Model.WareHouseConnect.GetSerialNo("YJ"),
                _num = 1,
                _hotel_code = user._hotel_code,
                _business_type = "YW-JS-YJ-XJ",
                _business_detail = "现金押金",
                _payment_method = "ZFFS-XJ"
            };
            Assert.NotNull(HotelConnect.SearchHSettlement(new THSettlement { _code = account._business_type }).FirstOrDefault());

            Assert.Equal("Success", HotelConnect.SaveYjAccounts(account));

            var line = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).First();
            Assert.Equal(300m, line._money);
            var dep = HotelConnect.GetDepositPrintDataSource(line._id.ToString(), user._hotel_code, false);
            Assert.Equal(300m, decimal.Parse(dep.Deposit1));
            dep.Deposit = dep.Deposit1 + global::Common.MoneyStringExtensions.GetCnString(dep.Deposit1);
            Assert.Equal(300m, decimal.Parse(dep.Deposit1));
            Assert.EndsWith("叁佰元整", dep.Deposit);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void BreakfastVouchersArePagedByDate()
        {
            SignIn();

            // BreakfastManagementVM.Search: today's vouchers, first page of 20.
            var page = UserConnect.SearchBreakfastVoucherPage(
                new TUBreakfastVoucher { _valid_date1 = DateTime.Today, _valid_date = DateTime.Today.AddDays(1).AddSeconds(-1) },
                new PageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.True(page.List.Count <= 20);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CarIsRegisteredRenewedAndListed()
        {
            var user = SignIn();
            var lot = new TWParkingLots { _space_title = Unique("P"), _hotel_code = user._hotel_code };

            // CarRegistrationVM.Save: a new lot is saved under a TCC number, the car under a TCQ number.
            Assert.Empty(UserConnect.SearchTWParkingLots(lot));
            lot._space_code = SerialNoConnect.GetSerialNo("TCC");
            Assert.True(UserConnect.SaveTWParkingLots(lot));

            var car = new TUParkingManagement
            {
                _registerTime = DateTime.Now,
                _parkingNo = SerialNoConnect.GetSerialNo("TCQ"),
                _guestType = 1,
                _parkingType = 0,
                _autoEntryAccount = 0,
                _carNo = Unique("A"),
                _parkingLot = lot._space_code,
                _hotelCode = user._hotel_code,
                _validdate1 = DateTime.Today,
                _validdate2 = DateTime.Today.AddDays(1)
            };
            Assert.True(UserConnect.SaveParkingManagement(car));
            var saved = UserConnect.SearchParkingManagement(new TUParkingManagement { _parkingNo = car._parkingNo }).FirstOrDefault();
            Assert.NotNull(saved);
            Assert.True(saved.id.HasValue);

            // CarRenewalVM: the renewal moves the end date of the same record.
            saved._validdate2 = DateTime.Today.AddDays(3);
            Assert.True(UserConnect.UpdateParkingManagement(saved));
            Assert.Equal(DateTime.Today.AddDays(3), UserConnect.SearchParkingManagement(new TUParkingManagement { _parkingNo = car._parkingNo }).Single()._validdate2);

            // ParkingManagementVM.Search by plate number.
            var page = UserConnect.SearchParkingManagementPage(new TUParkingManagement { _carNo = car._carNo }, new PageUtil { _pageIndex = 1, _pagesize = 20 });
            Assert.Contains(page.List, p => p._parkingNo == car._parkingNo);

            // ParkingManagementVM's 今天 and 昨天 (登记时间, RegisteredTimeCommand): the car registered now, and one registered yesterday.
            var old = new TUParkingManagement { _registerTime = DateTime.Now.AddDays(-1), _parkingNo = SerialNoConnect.GetSerialNo("TCQ"), _carNo = Unique("B"), _hotelCode = user._hotel_code };
            Assert.True(UserConnect.SaveParkingManagement(old));
            var vm = new ParkingManagementVM();
            foreach (var day in new[] { new[] { CommonConstants.Orderdate1, car._carNo, old._carNo }, new[] { CommonConstants.Orderdate2, old._carNo, car._carNo } })
            {
                for (int i = 0; i < 300 && vm.IsBusy; i++) System.Threading.Thread.Sleep(100);
                vm.SelectedRegisteredTime = vm.Time.Single(t => t.Date == day[0]);
                vm.RegisteredTimeCommand.Execute(null);
                for (int i = 0; i < 300 && vm.IsBusy; i++) System.Threading.Thread.Sleep(100);
                Assert.Contains(day[1], vm.ParkingList.Select(p => p._carNo));
                Assert.DoesNotContain(day[2], vm.ParkingList.Select(p => p._carNo));
            }
        }

        /// <summary>
        /// ParkingManagementVM's 查询 (SearchCommand) with a 登记时间 range typed in: only the cars registered in that range are
        /// listed, whatever the quick-date choice.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ParkingSearchKeepsTheTypedRegisterDates()
        {
            var user = SignIn();
            var day = DateTime.Today.AddDays(-10);
            var old = new TUParkingManagement { _registerTime = day.AddHours(9), _parkingNo = SerialNoConnect.GetSerialNo("TCQ"), _carNo = Unique("D"), _hotelCode = user._hotel_code };
            var now = new TUParkingManagement { _registerTime = DateTime.Now, _parkingNo = SerialNoConnect.GetSerialNo("TCQ"), _carNo = Unique("E"), _hotelCode = user._hotel_code };
            Assert.True(UserConnect.SaveParkingManagement(old));
            Assert.True(UserConnect.SaveParkingManagement(now));

            var vm = new ParkingManagementVM();
            for (int i = 0; i < 300 && vm.IsBusy; i++) System.Threading.Thread.Sleep(100);
            vm.BeginTime = day;
            vm.EndTime = day.AddDays(1).AddSeconds(-1);
            vm.SearchCommand.Execute(null);
            for (int i = 0; i < 300 && vm.IsBusy; i++) System.Threading.Thread.Sleep(100);

            Assert.Contains(old._carNo, vm.ParkingList.Select(p => p._carNo));
            Assert.DoesNotContain(now._carNo, vm.ParkingList.Select(p => p._carNo));
        }

        /// <summary>
        /// 停车续费 (CarRenewal) of a resident's monthly car with the fee posted to the room: another in-house guest picked
        /// (BtnSelectGuest_Click, ChangedGuest) takes the renewal, so the record and the fee line that CarRenewalVM.Save sends
        /// (SaveParkingManagementByAutoInAccount with SaveAutoInAccount; Save itself names the window type and does not load
        /// under Mono) carry that guest's room.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void CarRenewedForAnotherGuestIsChargedToThatGuestsRoom()
        {
            var user = SignIn();
            global::Common.User.SetUser(global::Common.User.ConverthUser(user));
            var stays = Stays.CheckIn(user, 2);
            var vm = new CarRenewalVM(new Model.UserModels.CarParkingManagement
            {
                CarNo = Unique("F"), GuestType = 0, ParkingType = 1, AutoEntryAccount = 1, RoomNo = stays[0]._room_no, RoomCode = stays[0]._room_code,
                OrderNo = stays[0]._order_no, Name = stays[0]._name, ParkingNo = SerialNoConnect.GetSerialNo("TCQ"), PointTime = DateTime.Today.AddDays(1)
            });
            var other = stays[1];
            vm.SelectGuest = new LivingGuest { OrderNo = other._order_no, RoomNo = other._room_no, RoomCode = other._room_code, Name = other._name, ArchivesNo = other._archives_no };
            vm.ChangedGuest();
            vm.RenewTime = DateTime.Today.AddDays(30);
            vm.ParkingRate = 300m;

            var renewal = new TUParkingManagement
            {
                _hotelCode = user._hotel_code, _operator = user._user_id, _parkingRate = vm.ParkingRate, _parkingNo = vm.ParkingNo, _name = vm.Name,
                _registerTime = DateTime.Now, _guestType = vm.GuestType, _parkingType = vm.ParkingType, _autoEntryAccount = vm.AutoEntryAccount, _carNo = vm.CarNo,
                _pointTime = vm.RenewTime, _orderNo = vm.OrderNo, _roomNo = vm.RoomNo, _roomCode = vm.RoomCode, _archivesNo = vm.ArchivesNo
            };
            Assert.True(UserConnect.SaveParkingManagementByAutoInAccount(renewal, vm.SaveAutoInAccount()));

            var line = Assert.Single(HotelConnect.SearchHAccounts(new THAccounts { _no = other._order_no, _hotel_code = user._hotel_code }), a => a._money == 300m);
            Assert.Equal(new[] { other._room_no, other._room_code }, new[] { line._room_no, line._room_code });
            Assert.Equal(other._room_code, UserConnect.SearchParkingManagement(new TUParkingManagement { _parkingNo = vm.ParkingNo }).Single()._roomCode);
        }

        /// <summary>
        /// 在住订单 (OrderRoomVM "3", which 停车登记 and 补发早餐券 open): the stay's room typed in and searched lists its order; the
        /// pick goes into the car registration (CarRegistration.BtnSelectGuest_Click, CarRegistrationVM.ChangedGuest) and the
        /// reissue (ReissueBreakfastVM.SelectRoom, Init on its room).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void InHouseOrderPickerListsTheStayForTheCarRegistrationAndTheReissue()
        {
            var user = SignIn();
            var stay = Stays.CheckIn(user, 1).Single();
            var picker = new OrderRoomVM("3") { SearchText = stay._room_no };
            picker.SearchCommand.Execute(null);

            var order = Assert.Single(picker.OrderList).tUOrder;
            Assert.Equal(stay._order_no, order._order_no);
            var car = new CarRegistrationVM { SelectGuest = new LivingGuest { OrderNo = order._order_no, RoomNo = order._room_no, RoomCode = order._room_code, Name = order._name, ArchivesNo = order._archives_no } };
            car.ChangedGuest();
            Assert.Equal(new[] { stay._order_no, stay._room_no }, new[] { car.OrderNo, car.RoomNo });
            // The plate typed in passes the save's format check (DataVerify): an ordinary plate and both forms of a new-energy one.
            Assert.All(new[] { "粤B1234A", "粤BD12345", "粤B12345F" }, plate => Assert.True(car.ValidateCarNo(plate), plate));
            new ReissueBreakfastVM().Init(order._room_no);
        }

        /// <summary>
        /// 入住押金 (PayDepositCheckinWindow) on a checked-in order: BtnSelectMember_Click's pick, a member as SelectKyViewMode lists
        /// it, through ChangedCust loads the member's card number and balance into the order (what a member-card deposit is
        /// named by and checked against).
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MemberPickedForACheckInDepositIsLoadedIntoTheOrder()
        {
            var user = SignIn();
            var order = Stays.CheckIn(user, 1).Single();
            var member = ClientMemberManagementTests.Register(user, "123456");
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(member, 500m, 0m, 1, null)[0]) > -1);

            var vm = new PayDepositCheckinVm(order, new System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.Accounts>());
            vm.SelectCustomer = new Model.UserModels.CheckInCustomer { CustomerType = "1", CustomerCode = member._acc_no, CustormerOther = member._card_no };
            var told = new List<string>();
            vm.AccountsOrders.PropertyChanged += (s, e) => told.Add(e.PropertyName);
            vm.ChangedCust();
            Assert.Equal(new object[] { member._card_no, 500m }, new object[] { order.CardNo, order.ConsumeMoney });
            Assert.Contains("CardNo", told); // the window's card box (AccountsOrders.CardNo) shows it
        }
    }
}
