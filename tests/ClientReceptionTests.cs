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
    /// The reception part (014): each job's server calls as its view model makes them, against a running server.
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
            var orderNo = Unique("YJ");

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
            Assert.Equal(500m, HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).Single()._money);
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
        public void ChargesAreMergedIntoOne()
        {
            var user = SignIn();
            var orderNo = Unique("HB");
            PostRoomCharge(user, orderNo, 100m);
            PostRoomCharge(user, orderNo, 168m);
            var lines = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code }).ToList();
            Assert.Equal(2, lines.Count);

            // MergeAccVM.Save: the merged entry takes the first line's id and number and the total; each source by id.
            var merged = new THAccounts
            {
                _id = lines[0]._id,
                _no = orderNo,
                _hotel_code = user._hotel_code,
                _money = 268m,
                _room_night_no = lines.Sum(l => l._room_night_no),
                _business_detail = "原有【2】笔【全日租】账务合并"
            };
            var sources = lines.Select(l => new THAccounts { _id = l._id, _hotel_code = l._hotel_code, _no = l._no }).ToArray();

            Assert.Equal("成功", HotelConnect.SaveMergeAcc(merged, sources));
            var after = HotelConnect.SearchHAccounts(new THAccounts { _no = orderNo, _hotel_code = user._hotel_code });
            Assert.Equal(268m, after.Where(a => a._red != 1).Sum(a => a._money));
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

        [Fact]
        [Trait("Category", "Server")]
        public void PastShiftsAreListedByDate()
        {
            SignIn();

            // ShiftDateQueryVm.Refresh: handed-over shifts (_whether 1) in the chosen range, first page.
            var page = HotelConnect.SearchHShiftPage(
                new THShift { _WhereBeginTime = DateTime.Today.AddDays(-30), _WhereEndTime = DateTime.Now, _whether = 1 },
                new RoomPageUtil { _pageIndex = 1, _pagesize = 20 });

            Assert.NotNull(page);
            Assert.All(page.List, s => Assert.Equal(1, s._whether));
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
        /// <summary>Rooms of a new room type, vacant and clean, checked in together; the folio's orders of the stay.</summary>
        public static List<AccountsOrder> CheckIn(THUser user, int rooms)
        {
            // CheckInNewVM: vacant rooms of the room map added to the window, the guest typed in, CheckIn(true).
            var window = new ClientCheckInTests.CheckInWindow(user._hotel_code);
            foreach (var room in ClientCheckInTests.VacantRooms(rooms))
            {
                window.AddRoom(new Model.RoomService.TRRoom { _room_code = room._room_code, _room_no = room._room_no, _room_type_code = room._room_type_code }, "房型");
            }
            window.MainGuest._name = Unique("宾客");
            window.MainGuest._cert_no = Unique("110");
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
        private static BalanceMode<Model.HotelModels.Accounts> Folio(AccountsOrder order)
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
        private static TUOrder CheckOutOrder(AccountsOrder order)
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

            var refused = HotelConnect.OutUnionRoom(stay.Select(CheckOutOrder).ToList(), user._hotel_code);
            Assert.NotEqual(ResultCodeEnum.ResultSuccess, refused.ResultCode);
            Assert.Equal("账务未平不能退房!", refused.ResultRemark);

            CashDeposit(stay[1], 200m);
            Assert.Equal(0m, HotelConnect.GetAllianceAccStat(stay[0].RelaCode).Ye);
            var result = HotelConnect.OutUnionRoom(stay.Select(CheckOutOrder).ToList(), user._hotel_code);

            Assert.Equal(ResultCodeEnum.ResultSuccess, result.ResultCode);
            Assert.Equal("联房退房成功", result.ResultRemark);
            Assert.All(stay, o => Assert.Equal("VD", RoomState(o._room_code)));
            Assert.All(stay, o => Assert.Equal(MELREVIO.Server.Common.Constants.RZZT4, Relation(o._order_no)._in_state));
            Assert.All(stay, o => Assert.Equal(MELREVIO.Server.Common.Constants.JZZT3, Relation(o._order_no)._invoic_state));
        }

        /// <summary>A single room checked in, charged, paid and checked out from its folio.</summary>
        private AccountsOrder CheckedOut()
        {
            var order = CheckIn(1).Single();
            RoomCharge(order, 268m);
            CashDeposit(order, -Folio(order).OrderAccount.Ye.Value);
            Assert.Equal("退房成功", HotelConnect.OutCustomer(CheckOutOrder(order), user._hotel_code).ResultRemark);
            return order;
        }

        /// <summary>OrderInquiryVm.QueryBySelectOrderList, run as the screen runs it: the order type's button, today, every stay type.</summary>
        private static List<string> Inquiry(string orderType)
        {
            var vm = new Reception.ViewModel.OrderInquiryVm(null, null);
            vm.QueryBySelectOrderList(vm.OrderTypeList.Single(t => t.OrderType == orderType), vm.SelectOrderDate, vm.SelectStandardType, 1, 100000);
            for (int i = 0; i < 600 && vm.IsBusy; i++)
            {
                System.Threading.Thread.Sleep(100);
            }
            Assert.False(vm.IsBusy);
            return vm.OrdersList.Select(o => o._order_no).ToList();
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
        }

        [Fact]
        [Trait("Category", "Server")]
        public void CheckedOutBillIsReopenedFromOrderInquiryAndSettledAgain()
        {
            var order = CheckedOut();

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
            var bill = new Model.UserService.TUOrderRela
            {
                _id = reopened._id, _rela_code = reopened._rela_code, _order_no = reopened._order_no, _invoic_state = reopened._invoic_state,
                _in_state = reopened._in_state, _source = reopened._source, _main_mark = reopened._main_mark, _group_mark = reopened._group_mark,
                _create_time = reopened._create_time, _hotelcode = reopened._hotelcode, _ledger = reopened._ledger, _go_why = reopened._go_why,
                _related_order_no = reopened._related_order_no
            };

            Assert.Equal(Constants.SUCCESS, HotelConnect.SaveFCheckOut(lines, bill));
            Assert.Null(UserConnect.SearchUOrderRela(new Model.UserService.TUOrderRela { _related_order_no = order._order_no, _in_state = "6", _invoic_state = "1" }).SingleOrDefault());
            Assert.Equal(2, HotelConnect.SearchHAccounts(new THAccounts { _no = reopened._order_no }).Count);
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
    }
}
