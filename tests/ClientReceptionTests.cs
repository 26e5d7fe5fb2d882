using System;
using System.Linq;
using Common;
using Model.HotelService;
using Model.ServiceConnect;
using Xunit;
using RoomPageUtil = Model.RoomModels.PageUtil;
using TUOrderRela = Model.UserService.TUOrderRela;
using UserPageUtil = Model.UserService.PageUtil;
using static MELREVIO.Client.Tests.ClientSession;

namespace MELREVIO.Client.Tests
{
    /// <summary>
    /// The reception module (Reception): each job's server calls as its view model makes them, against a running server.
    /// </summary>
    public class ClientReceptionTests
    {
        /// <summary>RoomChargeVm.OkClick, full-day rent: shift, settlement item, then the charge.</summary>
        private static THAccounts PostRoomCharge(THUser user, string orderNo, decimal money)
        {
            var account = new THAccounts
            {
                _no = orderNo,
                _room_no = "8101",
                _money = money,
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _num = 1,
                _hotel_code = user._hotel_code,
                _business_type = Constants.YYXM_SR_FF_QRZ,
                _business_detail = "收入-房费-全日租",
                _room_night_no = 1.0f
            };
            Assert.NotNull(HotelConnect.SearchHSettlement(new THSettlement { _code = account._business_type }).FirstOrDefault());
            Assert.True(HotelConnect.SaveHAccounts(account));
            return account;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void RoomChargeIsPostedToTheFolio()
        {
            var user = SignIn();
            var orderNo = Unique("RC");

            PostRoomCharge(user, orderNo, 268m);

            // AccountsProcessVm.ComputeSingleAccAndStat: the folio of a single order ("#" for no team).
            var balance = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }, "#");
            var line = Assert.Single(balance.List);
            Assert.Equal(Constants.YYXM_SR_FF_QRZ, line._business_type);
            Assert.Equal(268m, line._money);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CashDepositIsCollected()
        {
            var user = SignIn();
            var orderNo = Stays.CheckIn(user, 1)[0]._order_no;

            // PayDepositVm.OkClick, cash: shift, settlement item, the deposit line.
            var deposit = new THAccounts
            {
                _no = orderNo,
                _money = 500m,
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _num = 1,
                _hotel_code = user._hotel_code,
                _business_type = Constants.YYXM_JS_YJ_XJ,
                _payment_method = "ZFFS-XJ"
            };
            Assert.NotNull(HotelConnect.SearchHSettlement(new THSettlement { _code = deposit._business_type }).FirstOrDefault());

            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveYjAccounts(deposit));
            var line = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).Single();
            Assert.Equal(500m, line._money);

            // PrintDeposit: the slip of that line carries the amount in Deposit1; Deposit is set to it and its Chinese form.
            var slip = HotelConnect.GetDepositPrintDataSource(line._id.ToString(), user._hotel_code, false);
            Assert.Equal(500m, decimal.Parse(slip.Deposit1));
            slip.Deposit = slip.Deposit1 + MoneyToString.GetCnString(slip.Deposit1);
            Assert.Equal(500m, decimal.Parse(slip.Deposit1));
            Assert.EndsWith("伍佰元整", slip.Deposit);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TeamDepositSlipCarriesTheTeamAndItsRooms()
        {
            var user = SignIn();
            Stays.CheckIn(user, 1, team: true); // another team's guest is in the guest table before this team's
            var team = Stays.CheckIn(user, 2, team: true);
            string relaCode = team[0].RelaCode;
            // The guest of the team's first member order gets a phone (the guest file's edit, MainGuestViewModel).
            var guest = UserConnect.SearchUGuest(new Model.UserService.TUGuest { _archives_no = team[0]._archives_no }).Single();
            guest._mobile = "135" + relaCode.Substring(relaCode.Length - 8);
            Assert.True(UserConnect.UpdateUGuest(guest, null, true));
            string teamName = UserConnect.SearchUTeam(new Model.UserService.TUTeam { _rela_code = relaCode }).Single()._team_name;

            // CheckInNewVM opens PayDepositVm on the team's master account (no order, the relation code); OkClick, cash, then PrintDeposit.
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveYjAccounts(new THAccounts
            {
                _no = relaCode, _money = 300m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _serial_no = Model.WareHouseConnect.GetSerialNo(Constants.YJ),
                _num = 1, _hotel_code = user._hotel_code, _business_type = Constants.YYXM_JS_YJ_XJ, _business_detail = "现金押金", _payment_method = Constants.ZFFS_XJ
            }));
            var line = HotelConnect.SearchHAccounts(new THAccounts { _no = relaCode, _hotel_code = user._hotel_code }).First();
            var slip = HotelConnect.GetDepositPrintDataSource(line._id.ToString(), user._hotel_code, false);

            Assert.Equal("300.00", slip.Deposit1);
            Assert.Equal(teamName, slip._client_name);
            Assert.Equal(team.Select(o => o._room_no), slip._room_no.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Equal(guest._mobile, slip._client_tel);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CashPaymentIsTakenOnTheFolio()
        {
            var user = SignIn();
            var orderNo = Unique("SK");
            PostRoomCharge(user, orderNo, 268m);

            // CollectionVM.SaveHandle, cash, posted at once ("#"): the collection line under the shift.
            long? id;
            var result = HotelConnect.CollectionHAccounts(new THAccounts
            {
                _money = 268m,
                _no = orderNo,
                _room_no = "8101",
                _business_type = "YW-JS-SK-XJ",
                _business_detail = "现金收款",
                _payment_method = "ZFFS-XJ",
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _hotel_code = user._hotel_code,
                _num = 1
            }, new Model.MemberService.TUMember(), out id);

            Assert.Equal(Constants.SUCCESS, result);
            var balance = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }, "#");
            Assert.Equal(2, balance.List.Count);
            Assert.Equal(268m, balance.List.Where(a => a._business_type == "YW-JS-SK-XJ").Sum(a => a._money));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void PartOfTheBillIsWaived()
        {
            var user = SignIn();
            var orderNo = Unique("MD");
            PostRoomCharge(user, orderNo, 268m);

            // FreeVM.SaveHandle: a waiver line (YW-JS-MD) under the shift.
            var result = HotelConnect.FreeHAccounts(new THAccounts
            {
                _money = 68m,
                _no = orderNo,
                _room_no = "8101",
                _business_type = Constants.YYXM_JS_MD,
                _business_detail = "免单",
                _class_no = HotelConnect.SearchHShiftNo(),
                _creater = user._user_id,
                _hotel_code = user._hotel_code,
                _num = 1
            });

            Assert.Equal(Constants.SUCCESS, result);
            Assert.Contains(HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }),
                a => a._business_type == Constants.YYXM_JS_MD && a._money == 68m);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void NonResidentOrderIsOpened()
        {
            SignIn();

            // TemporaryVM: a new walk-in order, then its relation row read back for the window.
            var order = HotelConnect.SaveTemporaryOrder();
            Assert.False(string.IsNullOrEmpty(order._order_no));

            var rela = UserConnect.QueryUOrderRelaPage(new TUOrderRela { _order_no = order._order_no }, null).List.FirstOrDefault();
            Assert.NotNull(rela);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChequePaymentIsTaken()
        {
            var user = SignIn();
            var orderNo = Unique("ZP");
            PostRoomCharge(user, orderNo, 268m);

            // OtherVM.SaveHandle, cheque: the settlement item, then the payment line under the shift.
            Assert.NotNull(HotelConnect.SearchHSettlement(new THSettlement { _code = Constants.YYXM_JS_ZP }).FirstOrDefault());
            var result = HotelConnect.OtherHAccounts(new THAccounts
            {
                _money = 268m,
                _no = orderNo,
                _room_no = "8101",
                _business_type = Constants.YYXM_JS_ZP,
                _business_detail = "支票号：" + orderNo,
                _payment_method = Constants.ZFFS_QT,
                _class_no = HotelConnect.SearchHShiftNo(),
                _custom_acc_no = orderNo,
                _creater = user._user_id,
                _hotel_code = user._hotel_code,
                _num = 1
            });

            Assert.Equal(Constants.SUCCESS, result);
            Assert.Contains(HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }),
                a => a._business_type == Constants.YYXM_JS_ZP && a._money == 268m);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChargeIsSplitIntoParts()
        {
            var user = SignIn();
            var orderNo = Unique("SP");
            PostRoomCharge(user, orderNo, 300m);
            var charge = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).Single();

            // SplitAccVM.Save: the parts must add up to the entry.
            var parts = new[]
            {
                new THAccounts { _money = 100m, _no = orderNo, _business_type = charge._business_type, _business_detail = charge._business_detail },
                new THAccounts { _money = 200m, _no = orderNo, _business_type = charge._business_type, _business_detail = charge._business_detail }
            };
            var parm = new THAccounts { _hotel_code = user._hotel_code, _id = charge._id, _money = charge._money, _no = charge._no, _business_detail = charge._business_detail };

            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveSplitAcc(parm, parts));
            var after = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code });
            Assert.Equal(300m, after.Where(a => a._red != 1).Sum(a => a._money));
        }

        /// <summary>SplitAccWindow: split in two, the count then raised to 3 and the first part changed: the rest goes to the other part.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void SplitPartIsChangedAfterTheCountIsRaised()
        {
            var vm = new Reception.ViewModel.SplitAccVM(new System.Collections.ObjectModel.ObservableCollection<Model.HotelModels.Accounts>
            {
                new Model.HotelModels.Accounts { _no = Unique("SP"), _money = 300m, _business_type = Constants.YYXM_SR_FF_QRZ, BusinessName = "全日租" }
            });
            vm.SplitAccount();
            vm.SplitNum = 3;

            vm.SplitMoneyAgain(0, 100m);

            Assert.Equal(new[] { 100m, 200m }, vm.SplitAccountslist.Select(a => a._money.Value));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void InvoiceRecordIsSavedAndDeleted()
        {
            var user = SignIn();
            var orderNo = Unique("FP");

            // BeInvoicedVm.SaveHInvoiceRecords, then the list the window reloads, then DeleteHInvoiceRecords.
            Assert.True(HotelConnect.SaveHInvoiceRecords(new THInvoiceRecords
            {
                _order_no = orderNo,
                _room_no = "8101",
                _guest_name = "张三",
                _consume_amount = 268m,
                _invoice_no = Unique("NO"),
                _invoice_type = "客人账务",
                _invoice_amount = 268m,
                _invoice_operator = user._name,
                _invoice_datetime = DateTime.Now
            }));
            var saved = Assert.Single(HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = orderNo }, null).List);
            Assert.Equal(268m, saved._invoice_amount);

            Assert.True(HotelConnect.DeleteHInvoiceRecords(saved));
            Assert.Empty(HotelConnect.SearchHInvoiceRecords(new THInvoiceRecords { _order_no = orderNo }, null).List);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrdersAreFoundByRelation()
        {
            SignIn();

            // OrderInquiryVm.QueryBySelectOrderList: one page of orders.
            var page = UserConnect.QueryAllTUOrderRelaPage(new TUOrderRela(), new UserPageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.True(page.List.Count <= 20);
        }

        /// <summary>交班数据查询 (ShiftDateQueryVm): a day picked in both date boxes, then 查询 (QueryCom), lists the handed-over shifts of that day only.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PastShiftsAreListedByDate()
        {
            var user = SignIn();
            string yesterday = Unique("BC"), today = Unique("BC");
            MELREVIO.Tests.ServerCall.Sql("insert into t_h_shift (no, hotelcode, starttime, endtime, whether) values"
                + " (@p0, @p2, curdate() - interval 12 hour, curdate() - interval 11 hour, 1), (@p1, @p2, curdate() + interval 1 minute, curdate() + interval 2 minute, 1)", yesterday, today, user._hotel_code);

            var vm = new Reception.ViewModel.ShiftDateQueryVm(null, null);
            for (int i = 0; i < 300 && vm.IsBusy; i++) System.Threading.Thread.Sleep(100);
            vm.BeginDateTime = vm.EndDateTime = DateTime.Today;
            vm.QueryCom();
            for (int i = 0; i < 300 && vm.IsBusy; i++) System.Threading.Thread.Sleep(100);

            Assert.Contains(today, vm.ShiftList.Select(s => s._no));
            Assert.DoesNotContain(yesterday, vm.ShiftList.Select(s => s._no));
            Assert.All(vm.ShiftList, s => Assert.Equal(1, s._whether));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChangeBillsAreListedByDate()
        {
            SignIn();

            // ChangeOrderManageVm.Search: every operator, today.
            var page = HotelConnect.SearchHChangeOrder(
                new THChangeOrder { CreateTime1 = DateTime.Today, CreateTime2 = DateTime.Today.AddDays(1) },
                new RoomPageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void UnknownMemberCardFindsNoMember()
        {
            SignIn();

            // VerifyPasswordVm.OkClick: a card that is not on file gives no member, so the password is refused.
            var members = UserConnect.QueryUMember(new Model.UserService.TUMember { _acc_no = Unique("NOCARD") });

            Assert.Empty(members);
        }
    }
}

namespace MELREVIO.Client.Tests
{
    using System.Collections.Generic;
    using MELREVIO.Server.DataAccess;
    using Model.UserModels;
    using AccountsOrder = Model.UserModels.AccountsOrder;
    using Accounts = Model.HotelModels.Accounts;
    using TUOrder = Model.AutoChargingService.TUOrder;

    /// <summary>Stays checked in from the client for the reception and print tests.</summary>
    internal static class Stays
    {
        /// <summary>Rooms of a new room type, vacant and clean, checked in together (linked, or as a team); the folio's orders of the stay.</summary>
        public static List<AccountsOrder> CheckIn(THUser user, int rooms, bool team = false)
        {
            // CheckInNewVM: vacant rooms of the room map added to the window (the team tab with its name), the guest typed in, CheckIn(true).
            var window = new ClientCheckInTests.CheckInWindow(user._hotel_code);
            if (team)
            {
                window.SelectedCheckInIndex = 1;
                window.GroupName = Unique("团队");
            }
            foreach (var room in ClientCheckInTests.VacantRooms(rooms))
            {
                window.AddRoom(new Model.RoomService.TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
            }
            window.MainGuest._name = Unique("宾客");
            window.MainGuest._cert_no = Unique("110");
            window.MainGuest._mobile = "13900000000";
            var response = window.CheckIn();
            Assert.True(response.IsSuccess, response.Result);
            // AccountsProcessVm.Refresh: the stay's orders by its relation code.
            return UserConnect.QueryUOrder(new Model.UserService.TUOrder { _rela_code = response.RelaCode }).OrderBy(o => o._room_no).ToList();
        }
    }

    /// <summary>
    /// The reception jobs on orders checked in from the client: the folio (AccountsProcessVm) and the windows it opens,
    /// checkout, order inquiry and the shift, each through the calls its view model makes, against a running server.
    /// </summary>
    public class ClientReceptionStayTests
    {
        private readonly THUser user = SignIn();

        private List<AccountsOrder> CheckIn(int rooms)
        {
            return Stays.CheckIn(user, rooms);
        }

        /// <summary>AccountsProcessVm.ComputeSingleAccAndStat: the order's folio and figures.</summary>
        internal static BalanceMode<Model.HotelModels.Accounts> Folio(AccountsOrder order)
        {
            return HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = order._order_no, _rela_code = order.RelaCode }, "#");
        }

        private static void AssertBalanced(BalanceMode<Model.HotelModels.Accounts> folio)
        {
            var stat = folio.OrderAccount;
            Assert.Equal(folio.List.Where(a => a._business_type.StartsWith("YW-SR")).Sum(a => a._money ?? 0), stat.Zxf);
            Assert.Equal(folio.List.Where(a => a._business_type.StartsWith("YW-JS")).Sum(a => a._money ?? 0), stat.Zsk);
            Assert.Equal(stat.Zsk - stat.Zxf, stat.Ye);
        }

        /// <summary>RoomChargeVm.OkClick, full-day rent by the signed-in operator.</summary>
        private THAccounts RoomCharge(AccountsOrder order, decimal money)
        {
            var charge = new THAccounts
            {
                _no = order._order_no ?? order.RelaCode, _room_no = order._room_no, _room_code = order._room_code, _money = money,
                _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _num = 1, _hotel_code = user._hotel_code,
                _business_type = Constants.YYXM_SR_FF_QRZ, _business_detail = "收入-房费-全日租", _room_night_no = 1.0f
            };
            Assert.True(HotelConnect.SaveHAccounts(charge));
            return charge;
        }

        /// <summary>PayDepositVm.OkClick, cash.</summary>
        private void CashDeposit(AccountsOrder order, decimal money)
        {
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveYjAccounts(new THAccounts
            {
                _no = order._order_no, _money = money, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _num = 1,
                _hotel_code = user._hotel_code, _business_type = Constants.YYXM_JS_YJ_XJ, _payment_method = "ZFFS-XJ"
            }));
        }

        /// <summary>AccountsProcessVm.CheckOut: the order as the folio row gives it.</summary>
        internal static TUOrder CheckOutOrder(AccountsOrder order)
        {
            return new TUOrder
            {
                _rela_code = order.RelaCode, _order_no = order._order_no, _room_no = order._room_no, _room_code = order._room_code,
                _member_acc_no = order._member_acc_no, _name = order.Name, _unit_acc_no = order._unit_acc_no, _check_in_time = order._check_in_time,
                _due_check_out_time = order._due_check_out_time, _price = order._price, _remark = order._remark, _standard_type = order._standard_type,
                _standard = order._standard, _medi_code = order._medi_code, _order_source = order._order_source, _order_type = order._order_type,
                _cancel_auto = order._cancel_auto, _receptionist = order._receptionist
            };
        }

        private static Model.UserService.TUOrderRela Relation(string orderNo)
        {
            return UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _order_no = orderNo }).Single();
        }

        private static string RoomState(string roomCode)
        {
            return RoomConnect.SearchRRoom(new Model.RoomService.TRRoom { _room_code = roomCode }).Single()._room_state_code;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void FolioBalanceFollowsChargesDepositMinibarSplitAndTransfer()
        {
            var stay = CheckIn(2);
            AccountsOrder guest = stay[0], other = stay[1];
            // The folio opens with the stay's pending automatic room charge.
            var opened = Folio(guest);
            AssertBalanced(opened);
            decimal? start = opened.OrderAccount.Ye, otherStart = Folio(other).OrderAccount.Ye;

            RoomCharge(guest, 300m);
            CashDeposit(guest, 500m);
            // PayCashVm.OkClick from the folio's minibar button: the cash line, posted with the shift and archive number.
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveMinibarHAccounts(new System.Collections.ObjectModel.ObservableCollection<THAccounts>
            {
                new THAccounts
                {
                    _no = guest._order_no, _room_code = guest._room_code, _room_no = guest._room_no, _num = 1, _money = 30m,
                    _class_no = HotelConnect.SearchHShiftNo(), _archives_no = guest._archives_no, _creater = user._user_id,
                    _business_type = Constants.YYXM_JS_SK_XJ, _business_detail = "结算-收款-现金", _payment_method = Constants.Paymethod2
                }
            }));
            var folio = Folio(guest);
            AssertBalanced(folio);
            Assert.Equal(start + 530m - 300m, folio.OrderAccount.Ye);

            // SplitAccVM.Save: the room charge as 100 + 200.
            var charge = folio.List.Single(a => a._business_type == Constants.YYXM_SR_FF_QRZ && a._money == 300m);
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveSplitAcc(
                new THAccounts { _hotel_code = user._hotel_code, _id = charge._id, _money = charge._money, _no = charge._no, _business_detail = charge._business_detail },
                new[]
                {
                    new THAccounts { _money = 100m, _no = charge._no, _business_type = charge._business_type, _business_detail = charge._business_detail },
                    new THAccounts { _money = 200m, _no = charge._no, _business_type = charge._business_type, _business_detail = charge._business_detail }
                }));
            AssertBalanced(Folio(guest));

            // AccountsTransferVM.SaveTransfer: the 100 part moves to the other room of the stay.
            var part = AccountsTransferVMRows(guest.RelaCode).Single(a => a._no == guest._order_no && a._money == 100m);
            Assert.True(HotelConnect.SaveTransferAccounts(new[] { part }, new TUOrder { _order_no = other._order_no, _archives_no = other._archives_no, _room_code = other._room_code, _room_no = other._room_no }));

            folio = Folio(guest);
            AssertBalanced(folio);
            Assert.Equal(start + 530m - 200m, folio.OrderAccount.Ye);
            var otherFolio = Folio(other);
            AssertBalanced(otherFolio);
            Assert.Equal(otherStart - 100m, otherFolio.OrderAccount.Ye);
        }

        /// <summary>AccountsTransferVM(relacode): the stay's lines that may move, copied as SaveTransfer copies them.</summary>
        private static List<THAccounts> AccountsTransferVMRows(string relaCode)
        {
            return HotelConnect.QueryHAccounts(new THAccounts { _rela_code = relaCode })
                .Where(x => x.InvoicState != "1" && x._red != 1 && x.IsAuto != "yes")
                .Select(x => new THAccounts
                {
                    _id = x._id, _archives_no = x._archives_no, _business_detail = x._business_detail, _business_type = x._business_type,
                    _class_no = x._class_no, _consume_time = x._consume_time, _create_time = x._create_time, _creater = x._creater,
                    _custom_acc_no = x._custom_acc_no, _no = x._no, _num = x._num, _page = x._page, _payment_method = x._payment_method,
                    _red = x._red, _rela_code = x._rela_code, _money = x._money, _remark = x._remark, _room_night_no = x._room_night_no,
                    _room_no = x._room_no, _serial_no = x._serial_no, _voucher_no = x._voucher_no, _flag = x._flag, _info = x._info,
                    _hUnitAccount = x._hUnitAccount, _hAccounts_paid = x._hAccounts_paid, _warehousecode = x._warehousecode,
                    _room_code = x._room_code, _hotel_code = x._hotel_code, _transfer_state = x._transfer_state, _transfer_id = x._transfer_id
                }).ToList();
        }

        [Fact]
        [Trait("Category", "Server")]
        public void FolioPagesCountThePendingChargeAndEveryStoredLine()
        {
            var order = CheckIn(1).Single();
            RoomCharge(order, 268m);
            CashDeposit(order, 300m);
            // The whole folio: the stay's pending automatic room charge and its stored lines.
            int lines = Folio(order).List.Count;

            // AccountsProcessVm.ComputeAllianceAccAndStat paged one line at a time: every page counts all the lines.
            var wc = new THAccounts { _no = order._order_no, _rela_code = order.RelaCode };
            for (int index = 1; index <= lines; index++)
            {
                var page = HotelConnect.SearchHAccountsPageForCustomerAcc(wc, new UserPageUtil { _pageIndex = index, _pagesize = 1 });
                Assert.Single(page.List);
                Assert.Equal(lines, page.PageUtilAcc._totalCount);
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void SettledSingleRoomIsCheckedOutAndItsRoomTurnsDirty()
        {
            var order = CheckIn(1).Single();
            RoomCharge(order, 268m);
            CashDeposit(order, -Folio(order).OrderAccount.Ye.Value);
            Assert.Equal(0m, Folio(order).OrderAccount.Ye);

            var result = HotelConnect.OutCustomer(CheckOutOrder(order), user._hotel_code);

            Assert.Equal(ResultCodeEnum.ResultSuccess, result.ResultCode);
            Assert.Equal("退房成功", result.ResultRemark);
            Assert.Equal("VD", RoomState(order._room_code));
            Assert.Empty(UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }));
            // OrderInquiryVm: the stay's relation rows, now checked out and settled.
            var row = UserConnect.QueryAllTUOrderRelaPage(new Model.UserService.TUOrderRela { _rela_code = order.RelaCode }).List.Single();
            Assert.Equal(MELREVIO.Server.Common.Constants.RZZT4, row._in_state);
            Assert.Equal(order._order_no, row._order_no);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CheckoutOfAnUnsettledFolioIsRefused()
        {
            var order = CheckIn(1).Single();
            decimal? start = Folio(order).OrderAccount.Ye;
            RoomCharge(order, 268m);
            Assert.Equal(start - 268m, Folio(order).OrderAccount.Ye);

            var fault = Assert.ThrowsAny<System.ServiceModel.FaultException>(() => HotelConnect.OutCustomer(CheckOutOrder(order), user._hotel_code));

            Assert.Contains("账务未平不能退房", fault.Message);
            Assert.Single(UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }));
            Assert.Equal("3", Relation(order._order_no)._in_state);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void LinkedRoomsAreCheckedOutTogetherOnceTheirFolioIsSettled()
        {
            var stay = CheckIn(2);
            Assert.All(stay, o => Assert.Equal("1", o.GroupMark));
            RoomCharge(stay[0], 200m);
            CashDeposit(stay[1], 200m);

            // The posted charge is paid, the pending automatic room charges of the two rooms are not.
            var refused = HotelConnect.OutUnionRoom(stay.Select(CheckOutOrder).ToList(), user._hotel_code);
            Assert.NotEqual(ResultCodeEnum.ResultSuccess, refused.ResultCode);
            Assert.Equal("账务未平不能退房!", refused.ResultRemark);
            decimal? pending = HotelConnect.GetAllianceAccStat(stay[0].RelaCode).Ye;
            Assert.True(pending < 0);

            CashDeposit(stay[1], -pending.Value);
            Assert.Equal(0m, HotelConnect.GetAllianceAccStat(stay[0].RelaCode).Ye);
            // 退房 on 全部订单: CheckOutChooseViewModel.Init (its window field does not load here) lists the relation's in-house rooms;
            // both are chosen and AccountsProcessVm.CheckOut sends them.
            var chosen = UserConnect.QueryUOrder(new Model.UserService.TUOrder { _rela_code = stay[0].RelaCode, _in_state1 = "3", _in_state2 = "#" });
            Assert.Equal(stay.Select(o => o._order_no).OrderBy(o => o), chosen.Select(o => o._order_no).OrderBy(o => o));
            var result = HotelConnect.OutUnionRoom(chosen.Select(CheckOutOrder).ToList(), user._hotel_code);

            Assert.Equal(ResultCodeEnum.ResultSuccess, result.ResultCode);
            Assert.Equal("联房退房成功", result.ResultRemark);
            Assert.All(stay, o => Assert.Equal("VD", RoomState(o._room_code)));
            Assert.All(stay, o => Assert.Equal(MELREVIO.Server.Common.Constants.RZZT4, Relation(o._order_no)._in_state));
            Assert.All(stay, o => Assert.Equal(MELREVIO.Server.Common.Constants.JZZT3, Relation(o._order_no)._invoic_state));
            // The automatic charges posted at checkout are the ones paid for.
            Assert.Equal(0m, HotelConnect.GetAllianceAccStat(stay[0].RelaCode).Ye);
        }

        /// <summary>A single room checked in, charged, paid and checked out from its folio.</summary>
        internal AccountsOrder CheckedOut()
        {
            var order = CheckIn(1).Single();
            RoomCharge(order, 268m);
            CashDeposit(order, -Folio(order).OrderAccount.Ye.Value);
            Assert.Equal("退房成功", HotelConnect.OutCustomer(CheckOutOrder(order), user._hotel_code).ResultRemark);
            return order;
        }

        /// <summary>
        /// OrderInquiryVm.QueryBySelectOrderList, run as the screen runs it: the order type's button, the date's (全部 unless told),
        /// every stay type; with a guest name, room number or check-in range given, the advanced search.
        /// </summary>
        private static List<string> Inquiry(string orderType, string name = null, string roomNo = null, string date = Constants.Orderdate7, DateTime? checkInFrom = null, DateTime? checkInTo = null)
        {
            return InquiryVm(orderType, name, roomNo, date, checkInFrom, checkInTo).OrdersList.Select(o => o._order_no).ToList();
        }

        private static Reception.ViewModel.OrderInquiryVm InquiryVm(string orderType, string name = null, string roomNo = null, string date = Constants.Orderdate7, DateTime? checkInFrom = null, DateTime? checkInTo = null)
        {
            var vm = new Reception.ViewModel.OrderInquiryVm(null, null) { Name = name, Roomn = roomNo, BeginDateTime = checkInFrom, EndDateTime = checkInTo };
            vm.QueryBySelectOrderList(vm.OrderTypeList.Single(t => t.OrderType == orderType), vm.OrderDateList.Single(d => d.OrderDate == date), vm.SelectStandardType, 1, 100000,
                name != null || roomNo != null || checkInFrom != null);
            for (int i = 0; i < 600 && vm.IsBusy; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.False(vm.IsBusy);
            return vm;
        }

        /// <summary>
        /// OrderInquiry's row details (OrderInquiryVm.QueryInfo, 联房/账务/日志 tabs) for each room of a linked pair and a walk-in,
        /// and the export (ExportData): every column of CreateDic read off its rows by its path, as ExportToExcelByNPOI reads it.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OrderInquiryRowsOpenTheirLinkedRoomsAccountsAndLog()
        {
            var pair = CheckIn(2);
            var walkIn = CheckIn(1).Single();
            foreach (var order in pair.Concat(new[] { walkIn }))
            {
                RoomCharge(order, 268m);
                CashDeposit(order, 100m);
                // The guest's address and the channel's order number, which a walk-in check-in does not write.
                SetOrder(order._order_no, "address", "北京");
                SetOrder(order._order_no, "third_order_no", order._order_no);
            }
            var vm = InquiryVm(Constants.Ordertype4);
            const System.Reflection.BindingFlags hidden = System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance;
            var columns = (Dictionary<string, string>)vm.GetType().GetMethod("CreateDic", hidden).Invoke(vm, null);
            var export = (List<OrderQueryModel>)vm.GetType().GetMethod("CreateExportDataSoure", hidden).Invoke(vm, null);
            var read = typeof(global::Common.Utils.ExportToExcelByNPOI<OrderQueryModel, List<OrderQueryModel>>).GetMethod("GetValue", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
            foreach (var order in pair.Concat(new[] { walkIn }))
            {
                var row = vm.OrdersList.Single(o => o._order_no == order._order_no);
                vm.QueryInfo(0, row);
                var linked = order == walkIn ? new[] { walkIn } : pair.ToArray();
                Assert.Equal(linked.Select(o => o._room_no), row.RelaOrdersList.Select(r => r._room_no).OrderBy(n => n));
                vm.QueryInfo(1, row);
                Assert.Equal(linked.Length * 2, row.ThAccountsList.Count(a => a._money == 268m || a._money == 100m));
                vm.QueryInfo(2, row);
                Assert.NotEmpty(row.TuCheckInLogList);
                Assert.Equal(order._room_no, row.UOrder._room_no);
                Assert.Equal(order.Name, row.UOrder._name);
                var line = export.Single(o => o._order_no == order._order_no);
                Assert.All(columns.Keys, path => Assert.False(string.IsNullOrEmpty(Convert.ToString(read.Invoke(null, new object[] { line, path }))), path));
                Assert.Equal(new object[] { order._due_check_out_time, "13900000000", "散客", 268m, "未结账" },
                    new[] { "ShowOutTime", "Tele", "UOrder.GuestSource", "UOrder.ConsumeTotalMoney", "Invoicname" }.Select(path => read.Invoke(null, new object[] { line, path })));
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrderInquiryListsTheStayUnderCheckedInThenUnderLeft()
        {
            var order = CheckIn(1).Single();
            Assert.Contains(order._order_no, Inquiry(Constants.Ordertype4));
            Assert.DoesNotContain(order._order_no, Inquiry(Constants.Ordertype5));

            RoomCharge(order, 268m);
            CashDeposit(order, -Folio(order).OrderAccount.Ye.Value);
            Assert.Equal("退房成功", HotelConnect.OutCustomer(CheckOutOrder(order), user._hotel_code).ResultRemark);

            Assert.Contains(order._order_no, Inquiry(Constants.Ordertype5));
            Assert.DoesNotContain(order._order_no, Inquiry(Constants.Ordertype4));

            // 今天 lists today's departures only; a stay checked out the day before comes under 昨天.
            var earlier = CheckedOut();
            DataMapper.Execute("update t_u_history_order set out_time = now() - interval 1 day where checkinno = @n", new Dictionary<string, object> { { "@n", earlier._order_no } });
            var today = Inquiry(Constants.Ordertype5, date: Constants.Orderdate1);
            Assert.Contains(order._order_no, today);
            Assert.DoesNotContain(earlier._order_no, today);
            Assert.Equal(new[] { earlier._order_no }, Inquiry(Constants.Ordertype5, date: Constants.Orderdate2).Intersect(new[] { order._order_no, earlier._order_no }));
        }

        private static void SetOrder(string orderNo, string column, object value)
        {
            DataMapper.Execute("update t_u_order set " + column + " = @v where order_no = @n", new Dictionary<string, object> { { "@v", value }, { "@n", orderNo } });
        }

        /// <summary>预期未退: in-house stays due out before the screen opened; 逾期未到: bookings (relation rows left by a no-show) whose arrival has passed.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OrderInquiryListsOverdueDeparturesAndArrivals()
        {
            var due = CheckIn(1).Single();
            var staying = CheckIn(1).Single();
            SetOrder(due._order_no, "due_check_out_time", DateTime.Now.AddHours(-1));
            var overdue = Inquiry(Constants.Ordertype3);
            Assert.Contains(due._order_no, overdue);
            Assert.DoesNotContain(staying._order_no, overdue);

            var bookings = new[] { -1, 1 }.Select(days =>
            {
                var booking = new Model.UserService.TUReserve
                {
                    _order_no = Model.WareHouseConnect.GetSerialNo("YD"), _name = Unique("客"), _mobile = "13800000000", _in_time = DateTime.Now.AddDays(days),
                    _out_time = DateTime.Now.AddDays(days + 1), _state = "0", _standard_type = "1", _isgroup = 0, _receptionist = user._user_id, _hotelcode = user._hotel_code
                };
                Assert.Equal("Success", UserConnect.UpdateorAddUReserve_new(booking, new Model.UserService.TUReserveRoom[0], new Model.UserService.TUReserveRoom[0]));
                // HotelService.SaveNoShow's relation row for the booking.
                DataMapper.Insert(new MELREVIO.Server.Models.User.TUOrderRela { RelaCode = Unique("DDGX"), OrderNo = booking._order_no, InvoicState = "3", InState = "2", Hotelcode = user._hotel_code });
                return booking._order_no;
            }).ToArray();
            var notArrived = Inquiry(Constants.Ordertype2);
            Assert.Contains(bookings[0], notArrived);
            Assert.DoesNotContain(bookings[1], notArrived);
        }

        /// <summary>高级查询's check-in range, and the OTA orders split by whether they carry the channel's order number.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OrderInquiryBoundsTheCheckInAndSplitsOtaOrders()
        {
            var stay = CheckIn(2);
            SetOrder(stay[0]._order_no, "check_in_time", DateTime.Today.AddDays(-3).AddHours(15));
            var range = Inquiry(Constants.Ordertype7, checkInFrom: DateTime.Today.AddDays(-4), checkInTo: DateTime.Today.AddDays(-2));
            Assert.Contains(stay[0]._order_no, range);
            Assert.DoesNotContain(stay[1]._order_no, range);

            // The room board reads an OTA order's channel number as a string: the manual one's is empty.
            stay.ForEach(o => SetOrder(o._order_no, "order_type", "6"));
            SetOrder(stay[0]._order_no, "third_order_no", "");
            SetOrder(stay[1]._order_no, "third_order_no", Unique("QN"));
            Assert.Equal(new[] { stay[0]._order_no }, Inquiry(Constants.Ordertype8).Intersect(stay.Select(o => o._order_no)));
            Assert.Equal(new[] { stay[1]._order_no }, Inquiry(Constants.Ordertype9).Intersect(stay.Select(o => o._order_no)));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrderInquiryFindsStaysByGuestNameAndRoomNumber()
        {
            foreach (var order in new[] { CheckedOut(), CheckIn(1).Single() })
            {
                Assert.Equal(new[] { order._order_no }, Inquiry(Constants.Ordertype7, order.Name));
                Assert.Contains(order._order_no, Inquiry(Constants.Ordertype7, null, order._room_no));
            }
            Assert.Empty(Inquiry(Constants.Ordertype7, Unique("宾客")));
        }

        /// <summary>GetBillDetailsDataSourceByFJ, the detail bill (MXZD) not forced (isPrint 0), asked of the service class: the client's print model holds WPF members.</summary>
        private static MELREVIO.Server.NewModel.Hotel.PrintModel.DetailBillPrintModelS DetailBill(string id, string hotelCode, string orderNo)
        {
            using (MELREVIO.Tests.ServerCall.Admin())
            {
                MELREVIO.Server.Service.Hotel.IPrintDataService service = new MELREVIO.Server.Service.Hotel.Impl.HotelService();
                return service.GetBillDetailsDataSourceByFJ(id, hotelCode, "MXZD", orderNo, 0);
            }
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CheckedOutBillIsReopenedFromOrderInquiryAndSettledAgain()
        {
            var order = CheckedOut();
            // AccountsProcessVm.PrintMXZD after the checkout: the bill of the room by the stay's relation code, settled.
            var bill = DetailBill(order.RelaCode, user._hotel_code, order._order_no);
            Assert.Equal(order._order_no, bill.BillNo);
            Assert.Equal(order._room_no, bill.RoomNo);
            Assert.Contains(bill.BillInfoList, l => l.BusinessDetails == "收入-房费-全日租" && decimal.Parse(l.Money) == 268m);
            Assert.Equal(decimal.Parse(bill.TotalConsumption), decimal.Parse(bill.TotalReceipts));

            // OrderInquiry.BtnAntiSet_Click: the order's relation row, its balance, no reopened bill yet.
            var inquiry = UserConnect.QueryUOrderRelaPage(new Model.UserService.TUOrderRela { _order_no = order._order_no }).List.First();
            Assert.Equal(0m, HotelConnect.SearchHAccountsAndBalance(new THAccounts { _rela_code = inquiry._rela_code }, "#").OrderAccount.Ye);
            Assert.Null(UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _related_order_no = order._order_no, _in_state = "6", _invoic_state = "1" }).SingleOrDefault());

            // FCheckOutVM: the reopened bill beside the settled one.
            var old = UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _order_no = inquiry._order_no }).Single();
            var reopened = UserConnect.SaveFCheckOutUOrderRela(old);
            Assert.Equal(order._order_no, reopened._related_order_no);
            Assert.NotNull(UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _related_order_no = order._order_no, _in_state = "6", _invoic_state = "1" }).SingleOrDefault());

            // FCheckOutVM.Save: a late room charge (RoomChargeVm) and its cash payment (CollectionVM), posted on the reopened bill.
            string shift = HotelConnect.SearchHShiftNo();
            var lines = new[]
            {
                new THAccounts { _no = reopened._order_no, _page = order._order_no, _business_type = Constants.YYXM_SR_FF_QRZ, _business_detail = "收入-房费-全日租", _money = 50m, _num = 1, _class_no = shift, _creater = user._user_id, _room_no = order._room_no, _room_code = order._room_code },
                new THAccounts { _no = reopened._order_no, _page = order._order_no, _business_type = Constants.YYXM_JS_SK_XJ, _business_detail = "现金收款", _payment_method = "ZFFS-XJ", _money = 50m, _num = 1, _class_no = shift, _creater = user._user_id, _room_no = order._room_no, _room_code = order._room_code }
            };
            var reopenedBill = new Model.UserService.TUOrderRela
            {
                _id = reopened._id, _rela_code = reopened._rela_code, _order_no = reopened._order_no, _invoic_state = reopened._invoic_state,
                _in_state = reopened._in_state, _source = reopened._source, _main_mark = reopened._main_mark, _group_mark = reopened._group_mark,
                _create_time = reopened._create_time, _hotelcode = reopened._hotelcode, _ledger = reopened._ledger, _go_why = reopened._go_why,
                _related_order_no = reopened._related_order_no
            };

            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveFCheckOut(lines, reopenedBill));
            Assert.Null(UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _related_order_no = order._order_no, _in_state = "6", _invoic_state = "1" }).SingleOrDefault());
            Assert.Equal(2, HotelConnect.SearchHAccounts(new THAccounts { _no = reopened._order_no }).Count);

            // FCheckOutVM's print after the save: the order's bill with the reopened bill's lines.
            var again = DetailBill(reopened._rela_code, user._hotel_code, order._order_no);
            Assert.Equal(bill.BillInfoList.Count + 2, again.BillInfoList.Count);
            Assert.Equal(decimal.Parse(bill.TotalConsumption) + 50m, decimal.Parse(again.TotalConsumption));
            Assert.Equal(decimal.Parse(again.TotalConsumption), decimal.Parse(again.TotalReceipts));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CheckoutIsRolledBackFromOrderInquiry()
        {
            var order = CheckedOut();
            var inquiry = UserConnect.QueryUOrderRelaPage(new Model.UserService.TUOrderRela { _order_no = order._order_no }).List.First();
            var history = inquiry.UOrder;

            // OrderInquiryVm.RoolBackCheckOut: the room is free and the bill of this shift; the order as inquiry shows it.
            Assert.Empty(UserConnect.SearchUOrder(new Model.UserService.TUOrder { _room_no = inquiry.RoomNumber }));
            Assert.Equal(HotelConnect.SearchHShift(new THShift { _whether = 0 }).First()._no, inquiry.Outorder);
            bool done = HotelConnect.RoolBackCheckOutService(inquiry._rela_code, new TUOrder
            {
                _id = history._id, _order_no = history._order_no, _hotelcode = inquiry._hotelcode, _name = history._name, _cred_type_code = history._cred_type_code,
                _cred_no = history._cred_no, _room_no = history._room_no, _room_type_code = history._room_type_code, _standard_type = history._standard_type,
                _standard = history._standard, _is_handprice = history._is_handprice, _price = history._price, _market_type = history._market_type,
                _channel = history._channel, _check_in_time = history._check_in_time, _due_check_out_time = history._due_check_out_time, _days = history._days,
                _create_time = history._create_time, _member_acc_no = history._member_acc_no, _unit_acc_no = history._unit_acc_no,
                _in_class_no = history._in_class_no, _in_creater = history._in_creater, _remark = history._remark, _archives_no = history._archives_no,
                _medi_code = history._medi_code, _room_code = history._room_code, _order_type = history._order_type, _order_source = history._order_source
            }, inquiry._group_mark);

            Assert.True(done);
            Assert.Single(UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }));
            // The checkout's automatic charge is reversed: the folio is settled as before the checkout.
            Assert.Equal(0m, Folio(order).OrderAccount.Ye);
            Assert.Equal("3", Relation(order._order_no)._in_state);
            Assert.NotEqual("VD", RoomState(order._room_code));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ShiftIsHandedOver()
        {
            var order = CheckIn(1).Single();
            CashDeposit(order, 100m);

            // ShiftNewVM.SaveHShiftReport: the open shift with the hotel's handover mode.
            var param = new THAccounts { _class_no = HotelConnect.SearchHShiftNo(), _model = HotelConnect.SearchHSysConstant(new THSysConstant { _code = Constants.JBMS }).First()._first_value };
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveHShiftReport(param));

            Assert.NotEqual(param._class_no, HotelConnect.SearchHShiftNo());
            Assert.Equal(1, HotelConnect.SearchHShiftObject(new THShift { _no = param._class_no })._whether);

            // ShiftVM then opens 交班汇总 (ShiftSumWindow, ShiftSumVM) on it: its first line shows the shift's number.
            var dir = new System.IO.DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
            while (!System.IO.Directory.Exists(System.IO.Path.Combine(dir.FullName, "Client", "Reception"))) dir = dir.Parent;
            var binding = System.Text.RegularExpressions.Regex.Match(System.IO.File.ReadAllText(System.IO.Path.Combine(dir.FullName, "Client", "Reception", "AccountsProcessView", "ShiftSumWindow.xaml")),
                "<TextBlock Text=\"\\{Binding Shift\\.(\\w+)\\}\"").Groups[1].Value;
            var sum = new Reception.ViewModel.ShiftSumVM(param._class_no);
            Assert.Equal(param._class_no, typeof(THShift).GetProperty(binding)?.GetValue(sum.Shift));
        }

        /// <summary>交班汇总 (ShiftSumVM) of a shift that took 100 in cash, 50 by cheque and 10 otherwise: the cheque shows under other and counts once in each settlement line.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ShiftSumCountsTheChequeOnce()
        {
            string no = Unique("BC");
            MELREVIO.Tests.ServerCall.Sql("insert into t_h_shift (no, hotelcode, starttime, endtime, whether, acc_cash_sum, acc_check, acc_other, cash_cash_sum, cash_check, cash_other)"
                + " values (@p0, @p1, curdate() - interval 10 hour, curdate() - interval 9 hour, 1, 100, 50, 10, 100, 50, 10)", no, user._hotel_code);

            var sum = new Reception.ViewModel.ShiftSumVM(no);

            Func<string, decimal> settled = line => decimal.Parse(line.Substring(3, line.IndexOf('(') - 3), System.Globalization.CultureInfo.InvariantCulture);
            Assert.Equal(60m, sum.Shift._acc_other);
            Assert.Equal(160m, settled(sum.AccSum));
            Assert.Equal(160m, settled(sum.CashSum));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void ChargeIsReversedAndAnotherRoomPaysOnAccount()
        {
            var stay = CheckIn(2);
            AccountsOrder guest = stay[0], payer = stay[1];
            decimal? start = Folio(guest).OrderAccount.Ye, payerStart = Folio(payer).OrderAccount.Ye;
            RoomCharge(guest, 300m);
            var charge = Folio(guest).List.Single(a => a._business_type == Constants.YYXM_SR_FF_QRZ && a._money == 300m);

            // RichVM.Save, complete reversal: the line again with the red flag, under the shift.
            var reversal = new THAccounts
            {
                _id = charge._id, _archives_no = charge._archives_no, _business_detail = "完全冲调-" + charge._business_detail, _business_type = charge._business_type,
                _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _custom_acc_no = charge._custom_acc_no, _no = charge._no, _num = charge._num,
                _page = charge._page, _payment_method = charge._payment_method, _red = 1, _rela_code = charge._rela_code, _money = charge._money,
                _remark = charge._remark, _room_night_no = charge._room_night_no, _room_no = charge._room_no, _serial_no = charge._serial_no,
                _voucher_no = charge._voucher_no, _flag = "1", _info = "", _warehousecode = charge._warehousecode
            };
            Assert.Equal(Constants.SUCCESS, HotelConnect.RichHAccounts(reversal, "1", ""));
            var folio = Folio(guest);
            AssertBalanced(folio);
            Assert.Equal(start, folio.OrderAccount.Ye);
            // The folio's 冲调 button refuses the fully reversed line ("0") and the reversing line ("4").
            Assert.Equal(new[] { "0", "4" }, folio.List.Where(a => a._business_type == Constants.YYXM_SR_FF_QRZ && (a._id == charge._id || a._rich_id == charge._id)).Select(a => a._acc_attr).OrderBy(s => s));

            // GuaVM.Save, paid by another room: the guest's line and the payer's counter line.
            RoomCharge(guest, 200m);
            string shift = HotelConnect.SearchHShiftNo();
            var paid = new THAccounts
            {
                _business_type = "YW-JS-GZ-GRC", _money = 200m, _room_no = payer._room_no, _no = payer._order_no, _remark = null, _payment_method = Constants.ZFFS_QT,
                _creater = user._user_id, _class_no = shift, _archives_no = payer._archives_no, _custom_acc_no = guest._order_no, _num = 1
            };
            Assert.Equal(Constants.SUCCESS, HotelConnect.GuaHAccounts(new THAccounts
            {
                _money = 200m, _no = guest._order_no, _room_code = guest._room_code, _room_no = guest._room_no, _business_type = "YW-JS-GZ-GRR",
                _business_detail = "被" + payer._room_no + "代付", _class_no = shift, _payment_method = Constants.ZFFS_QT, _custom_acc_no = payer._order_no,
                _hAccounts_paid = paid, _hUnitAccount = new THUnitAccount(), _archives_no = guest._archives_no, _creater = user._user_id, _num = 1
            }, new THUnitAccount(), paid));

            Assert.Equal(start, Folio(guest).OrderAccount.Ye);
            Assert.Equal(payerStart - 200m, Folio(payer).OrderAccount.Ye);
        }

        /// <summary>RoomStateViewmodel.RefreshMax: the room panel the folio is opened with (RoomMaxStateModel holds WPF types and does not load here).</summary>
        private static Dictionary<object, object> RoomPanel(AccountsOrder order)
        {
            return ServiceInvoker.Call<Model.RoomService.IRRoomService, List<Dictionary<object, object>>>("RoomService",
                c => c.QueryRoomOrderInfo(new Model.RoomService.TRRoom { _room_code = order._room_code, _order_no = order._order_no })).Single();
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TwoChargesOfTheFolioAreMergedIntoOne()
        {
            var order = CheckIn(1).Single();
            decimal? start = Folio(order).OrderAccount.Ye;
            RoomCharge(order, 100m);
            RoomCharge(order, 168m);

            // MergeAccVM: the folio's lines that may be merged, the two room charges ticked (one item), MergeCom's total, SaveAcc.
            var selected = Folio(order).List.Where(cc => cc.InvoicState != "1" && cc._red != 1 && cc.IsAuto != "yes" && cc._business_type == Constants.YYXM_SR_FF_QRZ).ToList();
            Assert.Equal(2, selected.Count);
            Assert.Single(selected.Select(cc => cc.BusinessName).Distinct());
            var merged = new THAccounts
            {
                _id = selected[0]._id, _no = selected[0]._no, _hotel_code = user._hotel_code, _remark = null, _money = Convert.ToDecimal(selected.Sum(cc => cc._money)),
                _room_night_no = selected.Sum(cc => cc._room_night_no), _business_detail = $"原有【{selected.Count()}】笔【{selected.First().BusinessName}】账务合并"
            };
            var sources = selected.Select(acc => new THAccounts { _id = acc._id, _hotel_code = acc._hotel_code, _no = acc._no }).ToArray();

            Assert.Equal("成功", HotelConnect.SaveMergeAcc(merged, sources));
            var folio = Folio(order);
            AssertBalanced(folio);
            Assert.Equal(start - 268m, folio.OrderAccount.Ye);
            var line = Assert.Single(folio.List, a => a._business_type == Constants.YYXM_SR_FF_QRZ && a.IsAuto != "yes");
            Assert.Equal(268m, line._money);
            Assert.Equal(2f, line._room_night_no);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void TeamRoomsAreCheckedOutThenTheTeamIsClosedOnceItsBillIsSettled()
        {
            var team = Stays.CheckIn(user, 2, team: true);
            Assert.All(team, o => Assert.Equal("2", o.GroupMark));
            string relaCode = team[0].RelaCode;
            foreach (var o in team)
            {
                RoomCharge(o, 100m);
            }

            // AccountsProcessVm.CheckOut of the team's rooms (group mark 2): OutTeam with the rooms, the team kept open; the team pays for them.
            var result = HotelConnect.OutTeam(team.Select(CheckOutOrder).ToList(), false, user._hotel_code);

            Assert.Equal(ResultCodeEnum.ResultSuccess, result.ResultCode);
            Assert.All(team, o => Assert.Equal("VD", RoomState(o._room_code)));
            Assert.All(team, o => Assert.Equal(MELREVIO.Server.Common.Constants.RZZT4, Relation(o._order_no)._in_state));
            // The rooms' charges are now on this team's account.
            Assert.All(team, o => Assert.Equal(relaCode, HotelConnect.SearchHAccounts(new THAccounts { _no = o._order_no, _business_type = Constants.YYXM_SR_FF_QRZ }).Single()._custom_acc_no));

            // AccountsProcessVm.CheckOutTeam (退团) from the team's folio row (团队总账务: the relation code as its order): refused while the team's bill is open.
            var close = new List<TUOrder> { new TUOrder { _rela_code = relaCode, _group_mark = team[0].GroupMark } };
            Assert.Equal("账务未平不能退团!", HotelConnect.OutTeam(close, true, user._hotel_code).ResultRemark);
            string male = UserConnect.SearchUTeam(new Model.UserService.TUTeam { _rela_code = relaCode }).Single()._male_code;
            decimal? teamBalance = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = relaCode, _rela_code = relaCode }, male).OrderAccount.Ye;
            Assert.True(teamBalance < 0);
            // PayDepositVm.OkClick on the team's folio row.
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveYjAccounts(new THAccounts
            {
                _no = relaCode, _money = -teamBalance, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id, _num = 1,
                _hotel_code = user._hotel_code, _business_type = Constants.YYXM_JS_YJ_XJ, _payment_method = "ZFFS-XJ"
            }));

            Assert.Equal("退团成功", HotelConnect.OutTeam(close, true, user._hotel_code).ResultRemark);
            Assert.Equal(MELREVIO.Server.Common.Constants.RZZT4, Relation(relaCode)._in_state);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void GuestLeavesWithTheBillOpenAndInquiryListsItUnsettled()
        {
            var order = CheckIn(1).Single();
            RoomCharge(order, 268m);
            var stat = Folio(order).OrderAccount;
            var panel = RoomPanel(order);

            // GoInvoicVM.SaveHandle (走结 from the folio, no remark chosen): the relation, the order, the room's state and the bill's totals.
            string message = HotelConnect.SaveGoInvoic(
                new TUOrderRela { _rela_code = order.RelaCode, _go_why = string.Empty, _group_mark = order.GroupMark },
                new TUOrder
                {
                    _order_no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _name = Convert.ToString(panel["name"]), _order_type = order._order_type,
                    _order_source = order._order_source, _third_order_no = order._third_order_no, _cancel_auto = order._cancel_auto, _price = stat.Ff
                },
                new Model.RoomService.TRRoom { _room_state_code = Convert.ToString(panel["room_state_code"]) },
                new TUHistoryOrder { _roomcharge = stat.Ff, _other = Math.Round((stat.Zxf - stat.Ff) ?? 0m, 2) });

            Assert.Equal(Constants.SUCCESS, message);
            Assert.Equal("VD", RoomState(order._room_code));
            Assert.Empty(UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }));
            var rela = Relation(order._order_no);
            Assert.Equal(MELREVIO.Server.Common.Constants.RZZT4, rela._in_state);
            Assert.Equal(MELREVIO.Server.Common.Constants.JZZT0, rela._invoic_state);
            Assert.Contains(order._order_no, Inquiry(Constants.Ordertype6));
        }

        [Fact]
        [Trait("Category", "Server")]
        public void OrderPropertiesTakeANewPriceAndTheChangeIsLogged()
        {
            var order = CheckIn(1).Single();
            var panel = RoomPanel(order);
            Assert.Equal("1", Convert.ToString(panel["standard_type"]));
            // AlterOrderPropertyVm.Init: the stay's standard, read by the order's standard code.
            var o = UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }).Single();
            var standard = HotelConnect.SearchHStandard(new THStandard { _standard_code = o._standard }).First();

            // Confirm, a walk-in on the normal standard with the price typed in: the stored order copied, then saved with standard type "1".
            var changed = new TUOrder
            {
                _id = o._id, _order_no = o._order_no, _hotelcode = o._hotelcode, _name = o._name, _spell = o._spell, _cred_type_code = o._cred_type_code, _cred_no = o._cred_no,
                _email = o._email, _room_no = o._room_no, _room_type_code = o._room_type_code, _standard_type = o._standard_type, _standard = o._standard,
                _is_handprice = o._is_handprice, _price = o._price, _market_type = o._market_type, _channel = o._channel, _check_in_time = o._check_in_time,
                _due_check_out_time = o._due_check_out_time, _days = o._days, _secrecy = o._secrecy, _address = o._address, _others = o._others, _call_level = o._call_level,
                _account_to = o._account_to, _free_talk = o._free_talk, _create_time = o._create_time, _member_acc_no = o._member_acc_no, _unit_acc_no = o._unit_acc_no,
                _in_class_no = o._in_class_no, _in_creater = o._in_creater, _salesman = o._salesman, _invoice_no = o._invoice_no, _park_no = o._park_no,
                _need_breakfast = o._need_breakfast, _breakfast = o._breakfast, _remark = o._remark, _activity_code = o._activity_code, _guarantee_no = o._guarantee_no,
                _archives_no = o._archives_no, _medi_code = o._medi_code, _room_manage_state = o._room_manage_state, _room_manage_remark = o._room_manage_remark, _room_code = o._room_code
            };
            Assert.Equal(1, changed._standard_type);
            changed._standard = standard._standard_code;
            changed._is_handprice = 0;
            changed._price = 188m;
            changed._market_type = "散客";
            changed._member_acc_no = "";
            changed._unit_acc_no = "";
            changed._medi_code = "";
            changed._activity_code = "";
            Assert.True(HotelConnect.SaveOrderProperty(changed, "1"));

            // The stay's log line and the room's change record, with the old standard's name.
            Assert.True(UserConnect.SaveUCheckInLog(new Model.UserService.TUCheckInLog
            {
                _hotel_code = o._hotelcode, _ip = user._ip, _creater = user._name, _room_no = o._room_no, _order_no = o._order_no, _name = o._name, _price = 188m,
                _business_type = "Y3-3", _bigbusiness_type = "Y3", _create_time = DateTime.Now,
                _business_detail = string.Concat("订单异动日志/更改订单所属/房间号:", o._room_no, "/原客户：", "", "/新客户：", null, "/标准:", standard._standard_name, "/房价", Constants.FJFASK, ":", 188m, ")")
            }));
            var names = HotelConnect.SelectNameByCode(new THStandard { _standard_code = o._standard }).First();
            Assert.Equal(standard._standard_name, names["standard_name"].ToString());
            Assert.True(RoomConnect.SaveRAnomaly(new TRAnomaly
            {
                _anomalytypecode = "YD-DDSS", _roomcode = o._room_code, _newpriceplan = standard._standard_name, _oldpriceplan = names["standard_name"].ToString(),
                _oldprice = Convert.ToString(o._price), _newprice = Convert.ToString(188m), _employee = user._name, _remark = "", _createtime = DateTime.Now
            }) > 0);

            var saved = UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }).Single();
            Assert.Equal(188m, saved._price);
            Assert.Equal(o._standard, saved._standard);
        }

        /// <summary>
        /// The partner checkout of a room (ThirdpartyService's web binding, SaveOutByroom) that collects what the guest owes, the
        /// pending automatic charge included, with a pay method the hotel set up: the payment is posted and the room is checked out.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PartnerCheckoutPostsTheMoneyItCollects()
        {
            var order = CheckIn(1).Single();
            RoomCharge(order, 268m);
            decimal owed = -Folio(order).OrderAccount.Ye.Value;
            string payCode = "ZFFS-XJ", payName = Unique("第三方");
            DataMapper.Insert(new MELREVIO.Server.Models.User.TUPayMethod { HotelCode = user._hotel_code, PayCode = payCode, PayName = payName });
            try
            {
                string message = "<root><SUVERL><hotel_code>" + user._hotel_code + "</hotel_code><room_no>" + order._room_no + "</room_no><key>LiEn_ZiZhuJi</key>"
                    + "<paymethod>" + payCode + "</paymethod><money>" + owed + "</money><orderno>" + order._order_no + "</orderno></SUVERL></root>";
                using (var web = new System.Net.WebClient { Encoding = System.Text.Encoding.UTF8 })
                {
                    Assert.Contains("<Msg ID=\"OK\">", System.Xml.Linq.XElement.Parse(web.DownloadString(ServiceInvoker.CreateAddress("ThirdpartyService", "IThirdpartyService").Uri + "/SaveOutByroom?message=" + Uri.EscapeDataString(message))).Value);
                }
                Assert.Empty(UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }));
                Assert.Equal(MELREVIO.Server.Common.Constants.RZZT4, Relation(order._order_no)._in_state);
            }
            finally
            {
                DataMapper.Execute("delete from t_u_pay_method where pay_name = @n", new Dictionary<string, object> { { "@n", payName } });
            }
        }
    }
}

namespace MELREVIO.Client.Tests
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using global::Common.Event;
    using Model.UserModels;
    using Reception.ViewModel;
    using AccountsOrder = Model.UserModels.AccountsOrder;
    using Accounts = Model.HotelModels.Accounts;
    using Depot = Model.WWarehouseService;

    /// <summary>
    /// Reception windows whose view models load under Mono, run on a stay checked in from the client (or a booking): they
    /// read the signed-in operator (Common.User) and show their messages, which these tests read.
    /// </summary>
    [Collection("CustomShowMessage")]
    public class ClientReceptionWindowTests
    {
        private readonly List<string> messages = new List<string>();
        private readonly THUser user;

        public ClientReceptionWindowTests()
        {
            Assert.Null(new Shell.LoginViewModel { LoginName = "admin", Password = "admin" }.SignIn());
            CustomShowMessage.ShowMessage = (s, e) => { lock (messages) messages.Add(e.Message); };
            user = SignIn();
        }

        [Fact]
        [Trait("Category", "Server")]
        public void NoShowFeeIsChargedToTheBooking()
        {
            // DestineBussinessViewModel.SaveReservation: a booking for tomorrow.
            var now = HotelConnect.GetDateTime();
            var booking = new Model.UserService.TUReserve
            {
                _order_no = Model.WareHouseConnect.GetSerialNo("YD"), _name = Unique("预订人"), _mobile = "13800000000", _in_time = now.Date.AddDays(1).AddHours(14),
                _out_time = now.Date.AddDays(2).AddHours(12), _keep_time = now.Date.AddDays(1).AddHours(18), _state = "0", _standard_type = "1", _isgroup = 0,
                _receptionist = user._user_id, _hotelcode = user._hotel_code
            };
            Assert.Equal(Constants.SUCCESS, UserConnect.UpdateorAddUReserve_new(booking, new Model.UserService.TUReserveRoom[0], new Model.UserService.TUReserveRoom[0]));

            // DestineOrderManagementVM's no-show button opens NoShow: the booking as the order, the fee typed in, confirmed ("0": posted at once).
            var vm = new NoShowRoomChargeVM(new AccountsOrder { _order_no = booking._order_no, _name = booking._name, Uname = booking._groupname }, new ObservableCollection<Accounts>());
            vm.NoShowRoomFee = 168m;

            Assert.True(vm.OkClick("0"));
            Assert.Contains("保存成功", messages);
            var line = Assert.Single(HotelConnect.SearchHAccounts(new THAccounts { _no = booking._order_no }));
            Assert.Equal("YW-SR-FF-NOSHOW", line._business_type);
            Assert.Equal(168m, line._money);
            Assert.Equal(HotelConnect.SearchHShiftNo(), line._class_no);
        }

        /// <summary>TemporaryWindow for a walk-in bringing goods and no breakfast vouchers: a new order, owing the goods' total.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void NonResidentOrderIsOpenedWithGoodsAndNoBreakfastVouchers()
        {
            var vm = new TemporaryVM(null, new ObservableCollection<Accounts> { new Accounts { _money = 12m, _num = 1, _business_type = Constants.YYXM_SR_XF_KFB } });

            Assert.False(string.IsNullOrEmpty(vm.SelectOrders._order_no));
            Assert.Equal(-12m, vm.SelectOrders.UOrder.Ye);
        }

        /// <summary>
        /// ProductMaintenanceViewModel.ImportExcelToRoom, one row of the sheet: goods sold in the minibar (_mini_sale 1) at 5, 3 of them
        /// put into the warehouse (SaveWGoods_in); MinibarsWindow's list of minibar goods then offers them.
        /// </summary>
        private static Model.WGoods MinibarGoods(string warehouseCode)
        {
            string code = Model.WareHouseConnect.GetSerialNo(Constants.WHP), inCode = Model.WareHouseConnect.GetSerialNo(Constants.WRKD);
            Assert.Equal("1", Model.WareHouseConnect.SaveWGoods_in(
                new Depot.TWGoods { _goods_code = code, _goods_title = Unique("可乐"), _mini_sale = 1, _mini_price = 5, _sale = 1, _stop = 1, _sale_byzero = 0 },
                new Depot.TWGoodsIn { _in_code = inCode, _in_money = 6, _in_time = DateTime.Now, _in_type = "2", _rebate = 100, _warehouse_code = warehouseCode },
                new[] { new Depot.TWGoodsInDetail { _goods_code = code, _in_price = 2, _in_code = inCode, _goods_num = 3, _warehouse_code = warehouseCode } },
                new Depot.TWUnitAccount { _price = 2 }));
            return Assert.Single(Model.WareHouseConnect.SelectTWGoodsStore(new Depot.TWGoods { _mini_sale = 1 }, "1"), g => g._goods_code == code);
        }

        /// <summary>MinibarsWindow: the goods double-clicked, its quantity confirmed in CustomGoodsWindow, the line added to the window's list.</summary>
        private static bool Pick(PayCashVm vm, Model.WGoods goods, int num)
        {
            var picked = new GoodsStoreClient { _goods_code = goods._goods_code, _warehouse_Code = goods._warehouse_Code, _mini_price = goods._mini_price };
            var dialog = new CustomGoodsVm(picked);
            picked.CustomNum = num;
            if (!dialog.OkClick())
            {
                return false;
            }
            vm.AddGoods(picked, goods._goods_title);
            return true;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void MinibarGoodsAreSoldFromTheFolioForCashWithinTheirStock()
        {
            string warehouse = Model.WareHouseConnect.GetSerialNo(Constants.WCK);
            Assert.Equal(Constants.SUCCESS, Model.WareHouseConnect.UpdateorAddWWarehouse(new Depot.TWWarehouse { _warehouse_title = Unique("迷你吧"), _warehouse_code = warehouse, _temp = 0 }));
            var cola = MinibarGoods(warehouse);
            var water = MinibarGoods(warehouse);
            var order = Stays.CheckIn(user, 1).Single();
            var before = ClientReceptionStayTests.Folio(order).OrderAccount;

            // The folio's 小酒吧 button: two of one goods and one of the other, 15 taken in cash (the slip printed after the save does not load here).
            var vm = new PayCashVm(order, new ObservableCollection<Accounts>());
            Assert.True(Pick(vm, cola, 2));
            Assert.True(Pick(vm, water, 1));
            order.PayDeposit = 15m;
            vm.OkClick();
            var folio = ClientReceptionStayTests.Folio(order).List;
            Assert.Contains(folio, a => a._business_type == Constants.YYXM_SR_XF_KFB && a._business_detail == cola._goods_title && a._num == 2 && a._money == 10m);
            Assert.Contains(folio, a => a._business_type == Constants.YYXM_SR_XF_KFB && a._business_detail == water._goods_title && a._num == 1 && a._money == 5m);
            // Paid in full: the balance stays, the consumption rises by the goods' price.
            Assert.Equal(before.Ye, ClientReceptionStayTests.Folio(order).OrderAccount.Ye);
            Assert.Equal(before.Zxf + 15m, ClientReceptionStayTests.Folio(order).OrderAccount.Zxf);
            Assert.Contains(folio, a => a._business_type == Constants.YYXM_JS_SK_XJ && a._money == 15m);
            Assert.Equal(1d, ClientDepotManagementTests.StoreOf(cola._goods_code, warehouse)._store_num);
            Assert.Equal(2d, ClientDepotManagementTests.StoreOf(water._goods_code, warehouse)._store_num);

            // Two more of the one left: refused at the pick.
            vm = new PayCashVm(order, new ObservableCollection<Accounts>());
            Assert.False(Pick(vm, cola, 2));
            Assert.Contains("库存不足!", messages);

            // The last one picked, but sold from another window before this one is saved: the server refuses it, nothing posted.
            Assert.True(Pick(vm, cola, 1));
            var other = new PayCashVm(order, new ObservableCollection<Accounts>());
            Assert.True(Pick(other, cola, 1));
            order.PayDeposit = 5m;
            other.OkClick();
            Assert.False(vm.OkClick());
            Assert.Contains(Constants.ERROR6, messages);
            Assert.Equal(folio.Count + 2, ClientReceptionStayTests.Folio(order).List.Count);
            Assert.Equal(0d, ClientDepotManagementTests.StoreOf(cola._goods_code, warehouse)._store_num);
        }

        /// <summary>
        /// 小酒吧: a sale saved is reported done though its slip does not load here; a sale the server refuses (sold out from another
        /// window) takes its cash line out of the window's list again, so 确定 once more does not send it twice.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MinibarSaleSavedIsReportedDoneAndARefusedOneKeepsNoCashLine()
        {
            string warehouse = Model.WareHouseConnect.GetSerialNo(Constants.WCK);
            Assert.Equal(Constants.SUCCESS, Model.WareHouseConnect.UpdateorAddWWarehouse(new Depot.TWWarehouse { _warehouse_title = Unique("迷你吧"), _warehouse_code = warehouse, _temp = 0 }));
            var cola = MinibarGoods(warehouse);
            var order = Stays.CheckIn(user, 1).Single();
            var vm = new PayCashVm(order, new ObservableCollection<Accounts>());
            Assert.True(Pick(vm, cola, 3));
            var other = new PayCashVm(order, new ObservableCollection<Accounts>());
            Assert.True(Pick(other, cola, 1));

            order.PayDeposit = 5m;
            Assert.True(other.OkClick());
            order.PayDeposit = 15m;
            Assert.False(vm.OkClick());

            Assert.DoesNotContain(vm.ThAccountsList, a => a._business_type == Constants.YYXM_JS_SK_XJ);
        }

        [Fact]
        [Trait("Category", "Server")]
        public void LineIsReversedInPartsOnceAndTheReversalsNotAgain()
        {
            var order = Stays.CheckIn(user, 1).Single();
            decimal? start = ClientReceptionStayTests.Folio(order).OrderAccount.Ye;
            // RoomChargeVm.OkClick, full-day rent.
            Assert.True(HotelConnect.SaveHAccounts(new THAccounts
            {
                _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _money = 300m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                _num = 1, _hotel_code = user._hotel_code, _business_type = Constants.YYXM_SR_FF_QRZ, _business_detail = "收入-房费-全日租", _room_night_no = 1.0f
            }));
            // The folio's 冲调 button on the 300 line opens RichWindow (tag ""): its view model on the line, 部分冲调 of the amount typed in.
            Func<Accounts> line = () => ClientReceptionStayTests.Folio(order).List.Single(a => a._business_type == Constants.YYXM_SR_FF_QRZ && a._money == 300m);
            Func<Accounts, decimal?, RichVM> rich = (a, part) =>
            {
                var vm = new RichVM(order, new THAccounts(), a, new ObservableCollection<Accounts>());
                vm.IsCompletely = part == null;
                vm.IsPart = part != null;
                vm.AddHAccounts._money = part;
                return vm;
            };
            Assert.True(rich(line(), 40m).SaveHandle(""));

            // A full reversal of the line reversed in part, and a part above the 260 left: the server's refusals are shown, the window stays open.
            messages.Clear();
            Assert.False(rich(line(), null).SaveHandle(""));
            Assert.False(rich(line(), 280m).SaveHandle(""));
            Assert.Equal(new[] { "被冲调过的数据不能再进行完全冲调", "冲调数不能大于总数" }, messages);
            Assert.True(rich(line(), 260m).SaveHandle(""));
            Assert.Equal(start, ClientReceptionStayTests.Folio(order).OrderAccount.Ye);

            // The reversing lines are refused by the window.
            var reversals = ClientReceptionStayTests.Folio(order).List.Where(a => a._business_type == Constants.YYXM_SR_FF_QRZ && a._money < 0).ToList();
            Assert.Equal(new[] { -260m, -40m }, reversals.Select(a => a._money.Value).OrderBy(m => m));
            messages.Clear();
            Assert.All(reversals, a => Assert.False(rich(a, null).SaveHandle("")));
            Assert.Equal(new[] { "该数据不能冲调", "该数据不能冲调" }, messages);
        }

        /// <summary>RichWindow: a reversal the server refuses (a full one of a line reversed in part) leaves the bill's figures as they were.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void RefusedReversalLeavesTheBillFiguresAsTheyWere()
        {
            var order = Stays.CheckIn(user, 1).Single();
            Assert.True(HotelConnect.SaveHAccounts(new THAccounts
            {
                _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _money = 300m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                _num = 1, _hotel_code = user._hotel_code, _business_type = Constants.YYXM_SR_FF_QRZ, _business_detail = "收入-房费-全日租", _room_night_no = 1.0f
            }));
            Func<Accounts> line = () => ClientReceptionStayTests.Folio(order).List.Single(a => a._business_type == Constants.YYXM_SR_FF_QRZ && a._money == 300m);
            var part = new RichVM(order, new THAccounts(), line(), new ObservableCollection<Accounts>()) { IsCompletely = false, IsPart = true };
            part.AddHAccounts._money = 40m;
            Assert.True(part.SaveHandle(""));
            var figures = new[] { order.Zsk, order.Zxf, order.Ye };

            Assert.False(new RichVM(order, new THAccounts(), line(), new ObservableCollection<Accounts>()).SaveHandle(""));

            Assert.Equal(figures, new[] { order.Zsk, order.Zxf, order.Ye });
        }

        /// <summary>PartialCheckOut(accountsList, Accountsorder): the window's copy of the folio's order, and its view model on the folio's lines.</summary>
        private static PartialCheckOutVM PartialCheckOut(AccountsOrder order)
        {
            var folio = HotelConnect.SearchHAccountsAndBalance(new THAccounts { _no = order._order_no, _rela_code = order.RelaCode }, "#");
            return new PartialCheckOutVM(folio.List, new AccountsOrder
            {
                _room_no = order._room_no, _name = order._name, RoomTypeTitle = order.RoomTypeTitle, RelaCode = order.RelaCode, _order_no = order._order_no,
                _price = order._price, _member_acc_no = order._member_acc_no, _check_in_time = order._check_in_time, _due_check_out_time = order._due_check_out_time,
                _market_type = order._market_type, GroupMark = order.GroupMark, GroupName = order.GroupName, WxPAY = 0, ZfbPay = 0
            });
        }

        /// <summary>A stay charged full-day rent twice, 200 and 50 (RoomChargeVm.OkClick).</summary>
        private AccountsOrder StayChargedTwice()
        {
            var order = Stays.CheckIn(user, 1).Single();
            foreach (decimal money in new[] { 200m, 50m })
            {
                Assert.True(HotelConnect.SaveHAccounts(new THAccounts
                {
                    _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _money = money, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                    _num = 1, _hotel_code = user._hotel_code, _business_type = Constants.YYXM_SR_FF_QRZ, _business_detail = "收入-房费-全日租", _room_night_no = 1.0f
                }));
            }
            return order;
        }

        [Fact]
        [Trait("Category", "Server")]
        public void PartOfTheFolioIsSettledWithANewPayment()
        {
            var order = StayChargedTwice();
            var vm = PartialCheckOut(order);
            Assert.Equal(new[] { 50m, 200m }, vm.AccountsList.Select(a => a._money.Value).OrderBy(m => m));

            // The 200 charge ticked: 200 is due, and with nothing taken the settlement is refused.
            var charge = vm.AccountsList.Single(a => a._money == 200m);
            charge.IsCheck = true;
            vm.SelectItemCommand.Execute(charge);
            Assert.Equal(-200m, vm.SelectOrders.Ye);
            Assert.False(vm.SaveHandle(""));
            Assert.Contains("账务未平不能提交", messages);

            // BtnCollection_Click, then CollectionVM.SaveHandle in its staging mode "2": 200 in cash added to the window's list and its balance.
            vm.SelectOrders._hotelcode = user._hotel_code;
            vm.SelectOrders.FCheckOutOrderNo = vm.SelectOrders._order_no;
            vm.AddAccountsList.Insert(0, new Accounts
            {
                _money = 200m, _no = vm.SelectOrders.FCheckOutOrderNo, _room_no = vm.SelectOrders._room_no, _business_type = Constants.YYXM_JS_SK_XJ, _business_detail = "现金收款",
                _payment_method = Constants.ZFFS_XJ, _class_no = HotelConnect.SearchHShiftNo(), _custom_acc_no = vm.SelectOrders._member_acc_no, _creater = user._user_id,
                BusinessName = HotelConnect.SearchHSettlement(new THSettlement { _code = Constants.YYXM_JS_SK_XJ }).First()._name, _room_code = vm.SelectOrders._room_code,
                PayName = Constants.ZFFS_XJ_Name, _archives_no = vm.SelectOrders._archives_no, _num = 1
            });
            vm.SelectOrders.Zsk = vm.SelectOrders.Zsk + 200m;
            vm.SelectOrders.Ye = vm.SelectOrders.Ye + 200m;
            Assert.Equal(0m, vm.SelectOrders.Ye);

            // BtnOk_Click: SaveHandle posts the payment with the charge as settled, then prints the bill, whose WPF types do not load here.
            Assert.IsType<TypeLoadException>(Record.Exception(() => vm.SaveHandle("")));
            Assert.Contains(Constants.SUCCESS, messages);

            // The window opened again offers only the other charge; the folio keeps every line and its balance.
            Assert.Equal(50m, Assert.Single(PartialCheckOut(order).AccountsList)._money);
            var lines = HotelConnect.SearchHAccounts(new THAccounts { _no = order._order_no });
            Assert.Contains(lines, a => a._business_type == Constants.YYXM_JS_SK_XJ && a._money == 200m);
        }

        /// <summary>PartialCheckOut: one row ticked, then 全选: each row is selected once.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void SelectAllAfterATickedRowSelectsEachRowOnce()
        {
            var order = StayChargedTwice();
            var vm = PartialCheckOut(order);
            var charge = vm.AccountsList.Single(a => a._money == 200m);
            charge.IsCheck = true;
            vm.SelectItemCommand.Execute(charge);

            vm.SelectAllCommand.Execute(true);

            Assert.Equal(vm.AccountsList.Count, vm.SelectedAccountsItems.Count);
            Assert.Equal(-250m, vm.SelectOrders.Ye);
        }

        /// <summary>
        /// 退款 (RefundManageWindow) in cash from the checkout window, with card money not refundable in cash (Y-YH "0") and no card
        /// payment on the bill: the 100 paid in cash is refunded.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void CashIsRefundedWhenCardMoneyIsNotRefundableAndNoneWasPaid()
        {
            MELREVIO.Tests.ServerCall.Sql("insert into t_h_sys_constant (hotel_code, code, name, first_value, second_value, islink, control_type, parent_tab, can_mod)"
                + " values (@p0, 'Y-YH', '银行卡可退现', '0', '', 0, '0', 2, 1)", user._hotel_code);
            try
            {
                var order = new AccountsOrder { FCheckOutOrderNo = Unique("TK"), Xj = 100m, Zsk = 100m, Ye = 100m, WxPAY = 0m, ZfbPay = 0m };
                var vm = new RefundManageVm(order, new ObservableCollection<Accounts>(), "2");

                Assert.True(vm.SaveAccounts());
                Assert.Equal(0m, order.Ye);
            }
            finally
            {
                MELREVIO.Tests.ServerCall.Sql("delete from t_h_sys_constant where hotel_code = @p0 and code = 'Y-YH'", user._hotel_code);
            }
        }

        /// <summary>
        /// RefundWindow (退款) and the 小酒吧 cash, each in cash on a bill with 100 taken in cash: a negative amount typed in is
        /// refused as not above 0, and the totals stay with no line staged.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void NegativeAmountIsRefusedInRefundAndMinibarCash()
        {
            var order = new AccountsOrder { _order_no = Unique("TK"), Xj = 100m, Zsk = 100m, Ye = 100m };
            var lines = new ObservableCollection<Accounts>();
            var vm = new RefundVM(order, new THAccounts(), lines);
            vm.AddHAccounts._money = -50m;
            string res = "";

            Assert.False(vm.SaveHandle("1", ref res));
            Assert.Contains("金额要大于0", messages);
            Assert.Equal(new decimal?[] { 100m, 100m }, new[] { order.Zsk, order.Ye });

            var minibar = new PayCashVm(order, lines);
            order.PayDeposit = -50m;
            messages.Clear();
            Assert.False(minibar.OkClick());
            Assert.Contains("金额要大于0", messages);
            Assert.Empty(lines);
        }

        /// <summary>
        /// GuaWindow on the folio's order (with its figures): BtnSelect_Click's pick, a company as SelectDWVm lists it, then under
        /// 中介 an agency as SelectZJVm lists it, through GuaVM.Changed, the amount typed in and 确定 (SaveHandle): each charge goes
        /// to the account picked.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ChargeGoesToTheCompanyOrAgencyPickedInTheGuaWindow()
        {
            var order = Stays.CheckIn(user, 1).Single();
            var unit = ClientCustomerManagementTests.NewCompany(user);
            var medi = ClientCustomerManagementTests.NewAgency(user);
            Assert.True(HotelConnect.SaveHAccounts(new THAccounts
            {
                _no = order._order_no, _room_no = order._room_no, _room_code = order._room_code, _money = 300m, _class_no = HotelConnect.SearchHShiftNo(), _creater = user._user_id,
                _num = 1, _hotel_code = user._hotel_code, _business_type = Constants.YYXM_SR_FF_QRZ, _business_detail = "收入-房费-全日租", _room_night_no = 1.0f
            }));
            order.Zxf = ClientReceptionStayTests.Folio(order).OrderAccount.Zxf;

            var gua = new GuaVM(order, new THAccounts(), new ObservableCollection<Accounts>());
            gua.SelectCustomer = new CheckInCustomer { CustomerType = "2", CustomerCode = unit._archives_no, CustormerName = unit._name };
            gua.Changed();
            gua.AddHAccounts._money = 100m;
            Assert.True(gua.SaveHandle(""));
            gua = new GuaVM(order, new THAccounts(), new ObservableCollection<Accounts>()) { IsUnit = false, IsMedi = true };
            gua.SelectCustomer = new CheckInCustomer { CustomerType = "3", CustomerCode = medi._medi_code, CustormerName = medi._medi_name };
            gua.Changed();
            gua.AddHAccounts._money = 50m;
            Assert.True(gua.SaveHandle(""));

            Assert.Equal(100m, Assert.Single(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = unit._archives_no, _hotel_code = user._hotel_code }))._UnitAccount._money);
            Assert.Equal(50m, Assert.Single(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = medi._medi_code, _hotel_code = user._hotel_code }))._UnitAccount._money);
        }

        /// <summary>GuaWindow: a negative amount typed in is refused as not above 0, and nothing goes to the company.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void NegativeAmountIsRefusedInTheGuaWindow()
        {
            var order = Stays.CheckIn(user, 1).Single();
            var unit = ClientCustomerManagementTests.NewCompany(user);
            var gua = new GuaVM(order, new THAccounts(), new ObservableCollection<Accounts>());
            gua.SelectCustomer = new CheckInCustomer { CustomerType = "2", CustomerCode = unit._archives_no, CustormerName = unit._name };
            gua.Changed();
            gua.AddHAccounts._money = -100m;

            Assert.False(gua.SaveHandle(""));
            Assert.Contains("金额要大于0", messages);
            Assert.Empty(HotelConnect.SelectUnitAccount(new THUnitAccount { _custom_acc = unit._archives_no, _hotel_code = user._hotel_code }));
        }

        /// <summary>FreeWindow (免单) on a bill owing 80 with no other payments yet: the amount offered is the 80, and the waive staged counts in the other payments.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void WaiveOffersTheDebtAndCountsInTheOtherPayments()
        {
            var order = new AccountsOrder { _order_no = Unique("MD"), Zxf = 80m, Zsk = 0m, Ye = -80m };
            var free = new FreeVM(order, new THAccounts(), new ObservableCollection<Accounts>());
            Assert.Equal(80m, free.AddHAccounts._money);

            Assert.True(free.SaveHandle("1"));
            Assert.Equal(80m, order.Qtsk);
        }

        /// <summary>OtherWindow, 积分支付: 1 yuan takes 100 points, so a member with 5000 points cannot pay 100, and one with 50000 can.</summary>
        [Fact]
        [Trait("Category", "Server")]
        public void PointsPaymentIsRefusedBeyondTheMembersPoints()
        {
            var order = new AccountsOrder { _order_no = Unique("JF"), Zxf = 100m, Zsk = 0m, Ye = -100m, RemainPoint = 5000f };
            var other = new OtherVM(order, new THAccounts(), new ObservableCollection<Accounts>()) { IsCheck = false, IsIntegrafailure = true };

            Assert.False(other.SaveHandle("1"));
            Assert.Contains("积分支付余额不足", messages);

            // with 50000 points the points change goes to the membership service and the payment is queued on the folio
            var lines = new ObservableCollection<Accounts>();
            order.RemainPoint = 50000f;
            Assert.True(new OtherVM(order, new THAccounts(), lines) { IsCheck = false, IsIntegrafailure = true }.SaveHandle("1"));
            Assert.Equal(Constants.YYXM_JS_JFZF, lines.Single()._business_type);
        }

        /// <summary>
        /// 收款 (CollectionWindow) and 押金 (PayDepositWindow) on the folio's order: SelectMember_Click's pick, a member as SelectHYVm
        /// lists it, through ChangedCust loads the member's card number and balance into the order, and a member-card deposit is
        /// booked under that card's number.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MemberPickedInCollectionAndDepositIsLoadedIntoTheOrder()
        {
            var order = Stays.CheckIn(user, 1).Single();
            var member = ClientMemberManagementTests.Register(user, "123456");
            Assert.True(Convert.ToInt64(UserConnect.SaveRecharge(member, 500m, 0m, 1, null)[0]) > -1);
            var picked = new CheckInCustomer { CustomerType = "1", CustomerCode = member._acc_no, CustormerOther = member._card_no };

            var collection = new CollectionVM(order, new THAccounts(), new ObservableCollection<Accounts>(), "#") { SelectCustomer = picked };
            collection.ChangedCust();
            Assert.Equal(new object[] { member._card_no, 500m }, new object[] { order.CardNo, order.ConsumeMoney });

            var again = UserConnect.QueryUOrder(new Model.UserService.TUOrder { _rela_code = order.RelaCode }).Single();
            var deposit = new PayDepositVm(again, new ObservableCollection<Accounts>()) { SelectCustomer = picked };
            var told = new List<string>();
            deposit.AccountsOrders.PropertyChanged += (s, e) => told.Add(e.PropertyName);
            deposit.ChangedCust();
            Assert.Equal(new object[] { member._card_no, 500m }, new object[] { again.CardNo, again.ConsumeMoney });
            Assert.Contains("CardNo", told); // the window's card box (AccountsOrders.CardNo) shows it

            // 会员卡 and 确定: OkClick (whose password window, VerifyPasswordVm, needs WPF to load here) books the deposit it builds.
            Assert.True(new VerifyPasswordVm(again) { Password = "123456" }.OkClick());
            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveYjAccounts(new THAccounts
            {
                _no = again._order_no, _room_code = again._room_code, _room_no = again._room_no, _money = 200m, _class_no = HotelConnect.SearchHShiftNo(), _archives_no = again._archives_no,
                _creater = user._user_id, _serial_no = Model.WareHouseConnect.GetSerialNo(Constants.YJ), _num = 1, _hotel_code = again._hotelcode, _business_type = Constants.YYXM_JS_YJ_HYDB,
                _business_detail = again.CardNo + "会员担保", _payment_method = Constants.ZFFS_HYK, _custom_acc_no = again._member_acc_no
            }));
            var line = HotelConnect.SearchHAccounts(new THAccounts { _no = order._order_no }).Single(a => a._business_type == Constants.YYXM_JS_YJ_HYDB);
            Assert.Equal(member._card_no + "会员担保", line._business_detail);
        }

        /// <summary>
        /// The member-card password window (VerifyPasswordVm) on a member's order: a wrong password is refused with two tries
        /// left and the right one passes, and neither brings the member's stored password to the client or onto the order.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void MemberPasswordIsCheckedWithoutTheStoredPasswordReachingTheClient()
        {
            var member = ClientMemberManagementTests.Register(user, "123456");
            var order = new AccountsOrder { _member_acc_no = member._acc_no };
            var vm = new VerifyPasswordVm(order) { Password = "654321" };

            Assert.False(vm.OkClick());
            Assert.Equal("密码错误,还剩2次,请重新输入!", vm.ErrorTip);
            Assert.DoesNotContain(vm.MemberClientList, m => m._password == "123456");
            Assert.Null(order.Password);

            vm.Password = "123456";
            Assert.True(vm.OkClick());
            Assert.Null(order.Password);
        }

        /// <summary>
        /// 修改订单属性 (AlterOrderProperty) on the room panel's stay (QueryRoomOrderInfo): 选择客户 picks a member as SelectHYVm
        /// lists it (ChangedCust), then the customer's name is cleared in its box: the stay goes back to walk-in and 确定 saves it so.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void ClearingTheCustomerNameTurnsTheStayBackToWalkIn()
        {
            var order = Stays.CheckIn(user, 1).Single();
            var member = ClientMemberManagementTests.Register(user, "123456");
            var vm = new AlterOrderPropertyVm();
            vm.Init(RoomConnect.QueryRoomOrderInfo(new Model.RoomService.TRRoom { _room_code = order._room_code, _order_no = order._order_no }));
            vm.SelectCustomer = new CheckInCustomer { CustomerType = "1", MemberType = member._member_type, CustomerCode = member._acc_no, CustormerName = member._name, CustormerOther = member._card_no };
            vm.ChangedCust();

            vm.SelectCustomer.CustormerName = "";
            vm.Confirm();

            Assert.True(vm.IsOk);
            var saved = UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }).Single();
            Assert.Equal(new[] { "散客", "" }, new[] { saved._market_type, saved._member_acc_no ?? "" });
        }

        /// <summary>
        /// 修改订单属性 on a stay priced by a promotion (活动房价) whose event is gone: the dialog opens on 活动房价 with no
        /// promotion picked.
        /// </summary>
        [Fact]
        [Trait("Category", "Server")]
        public void OrderPropertiesOpenOnAStayWhosePromotionIsGone()
        {
            var order = Stays.CheckIn(user, 1).Single();
            var stored = UserConnect.SearchUOrder(new Model.UserService.TUOrder { _order_no = order._order_no }).Single();
            stored._is_handprice = 2;
            stored._activity_code = Unique("HD");
            Assert.True(HotelConnect.SaveOrderProperty(Conv.To<Model.AutoChargingService.TUOrder>(stored), "0"));
            var vm = new AlterOrderPropertyVm();

            vm.Init(RoomConnect.QueryRoomOrderInfo(new Model.RoomService.TRRoom { _room_code = order._room_code, _order_no = order._order_no }));

            Assert.Equal(Constants.FJFAHDFJ, vm.SelectHousePlan);
            Assert.Null(vm.SelectActivitytype.Event_code);
        }
    }
}
